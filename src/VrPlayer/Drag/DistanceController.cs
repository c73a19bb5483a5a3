/*
 * Moves a drag handle along its own forward axis by how far a controller has travelled along the
 * direction it pointed at drag start, scaled by DistanceRatio. OnBeginDrag records each hand's
 * start position, direction and controller index, saves the handle's position in prevPosition, and
 * makes the sibling transforms follow. On each OnDrag with a trigger held, the hand's movement is
 * projected onto its start direction, multiplied, and applied from prevPosition, toward or away
 * from the head depending on which side of the window the head is on. A move is kept only if the
 * head stays more than MIN_DISTANCE in front of the new plane and efficientOperation accepts it;
 * otherwise the border prompt is shown. OnEndDrag clears the start state and releases the
 * followers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.EventSystems.VrPlayer;
using UnityEngine.EventSystems.VrPlayer.Controls;
using VrPlayer.Library;
using VrPlayer.Front;
using VrPlayer.UGUI;
using VRTK;

namespace VrPlayer.Drag
{
    public class DistanceController : DragController
    {
        /// <summary>
        /// Converts hand travel into handle travel, for example 0.1 units of hand movement becomes
        /// 0.5 units of handle movement.
        /// </summary>
        public float DistanceRatio = 5.0f;
        /// <summary>
        /// Every OnDrag offset is measured from this drag-start position rather than from the last
        /// frame, so the handle's displacement tracks the hand's total travel instead of
        /// accumulating.
        /// </summary>
        private Vector3 prevPosition = new Vector3(0, 0, 0 );

        Vector3 startLeftDir = Vector3.zero;
        Vector3 startRightDir = Vector3.zero;
        Vector3 startLeftPos = Vector3.zero;
        Vector3 startRightPos = Vector3.zero;
        private Transform rightHand = null;
        private Transform leftHand = null;
        /// <summary>
        /// Holds the last signed projected hand distance; it is written only while a trigger is
        /// pressed.
        /// </summary>
        private float forwardVector = 0.0f;
        /// <summary>
        /// uint.MaxValue means no controller index was found for that hand; OnDrag skips a hand
        /// whose index still holds it.
        /// </summary>
        uint leftControllerIndex = uint.MaxValue;
        uint rightControllerIndex = uint.MaxValue;

        public override void Awake()
        {
            base.Awake();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

        }

        public override void Start()
        {
            base.Start();
        }

        public override void OnTriggerEnter( Collider other )
        {
            base.OnTriggerEnter(other);
        }

        public override void OnTriggerExit(Collider other)
        {
            base.OnTriggerExit(other);
        }
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            // Get left and right hand poses.
            if (DeviceInput.GetStatusPose(DeviceInput.Hand.Left, out leftHand))
            {
                startLeftPos = leftHand.position;
                startLeftDir = leftHand.forward;
                leftControllerIndex = VRTK.VRTK_DeviceFinder.GetControllerIndex(leftHand.gameObject);
            }
            if ( DeviceInput.GetStatusPose(DeviceInput.Hand.Right, out rightHand) )
            {
                startRightPos = rightHand.position;
                startRightDir = rightHand.forward;
                rightControllerIndex = VRTK_DeviceFinder.GetControllerIndex(rightHand.gameObject);
            }
             
            prevPosition = transform.position;
            this.BeginFollow();
        }
        /// <summary>
        /// Returns the signed length of the hand's movement along curDir, which callers pass
        /// already normalized; for direction (0,0,1) and a move from (0,0,0) to (0.1,0.5,0.2) the
        /// result is 0.2, and moving backward gives a negative value.
        /// </summary>
        private float ComputeForwardDistance( Vector3 curDir, Vector3 start, Vector3 end )
        {
            Vector3 moveVec = end - start;
            return Vector3.Dot( curDir, moveVec );
        }
        /// <summary>
        /// True only when the head lies strictly more than minDistance along the normalized normal
        /// from center; for center (0,0,0), head (0,0,-5), normal (0,0,-1) the distance is 5, which
        /// passes a minimum of 4, while exactly 4 fails.
        /// </summary>
        public bool IsInRange( Vector3 center, Vector3 head, Vector3 normal, float minDistance )
        {
            Vector3 centerToHead = head - center;
            float verDistance = Vector3.Dot( centerToHead, normal.normalized );
            if( verDistance > minDistance )
            {
                return true;
            }
            return false;
        }
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            float curForwardDis = 0.0f;
            Vector3 resultPos = Vector3.zero;
            Vector3 curDir = Vector3.zero;
            Transform headTransform = GetHeadSet();
            Transform selfTransform = transform;
            // Determine if head is in front of the window
            Vector3 headToWindow = headTransform.position - selfTransform.position;
            bool isInFront = true;
            Vector3 hitPos = Vector3.zero;
            VRTK_ControllerReference controllerReference = null;
            //  Get Left hand position and forward direction.
            if ( leftHand != null  )
            {
                //  Get Left hand status.
                if ( leftControllerIndex != uint.MaxValue )
                {
                    //  Calculate forward vector
                    controllerReference = VRTK_ControllerReference.GetControllerReference( leftControllerIndex );
                    if ( VRTK_SDK_Bridge.GetControllerButtonState(SDK_BaseController.ButtonTypes.Trigger, SDK_BaseController.ButtonPressTypes.Press, controllerReference ) )
                    {
                        forwardVector = this.ComputeForwardDistance( startLeftDir.normalized, startLeftPos, leftHand.position );
                        curForwardDis = forwardVector * DistanceRatio;
                    }
                }
            }

            //  Get Right hand position and forward direction.
            if ( rightHand != null  )
            {
                //  Get Right hand status.
                if ( rightControllerIndex != uint.MaxValue )
                {
                    //  Calculate forward vector
                    controllerReference = VRTK_ControllerReference.GetControllerReference( rightControllerIndex );
                    if ( VRTK_SDK_Bridge.GetControllerButtonState(SDK_BaseController.ButtonTypes.Trigger, SDK_BaseController.ButtonPressTypes.Press, controllerReference ) )
                    {
                        // The right hand is evaluated after the left, so when both triggers are
                        // pressed the right hand's distance is the one used.
                        forwardVector = this.ComputeForwardDistance( startRightDir.normalized, startRightPos, rightHand.position );
                        curForwardDis = forwardVector * DistanceRatio;
                    }
                }
            }

            // A zero distance means no trigger is pressed or the hand has not moved along its
            // start direction; the handle and the message are then left unchanged.
            if ( Mathf.Abs( curForwardDis ) > float.Epsilon ) 
            {
                if ( Vector3.Dot( headToWindow, selfTransform.forward ) < 0.0f )
                {
                    isInFront = false;
                }
                curDir = selfTransform.forward.normalized;
                if ( isInFront )
                {
                    // With the head on the forward side, a positive distance (hand pushed forward)
                    // moves the window along -forward, away from the head; for a distance of 0.5
                    // the window ends 0.5 units farther back than at drag start.
                    resultPos = prevPosition - curDir * curForwardDis;
                }
                else
                {
                    resultPos = prevPosition + curDir * curForwardDis;
                }
                
                // The normal is flipped to point to the head's side so IsInRange measures how far
                // in front of the window plane the head is; efficientOperation additionally
                // requires the shifted centre to be within MAX_DISTANCE of the headset.
                if ( this.IsInRange(resultPos, headTransform.position, isInFront ? curDir : curDir * -1.0f, MIN_DISTANCE) == true && efficientOperation(resultPos) )
                {
                    base.transform.position = resultPos;
                    // An empty message clears any border prompt shown by an earlier rejected move.
                    MessageBoxHelper.instance.DisplayMessage(string.Empty);
                }
                else
               {
                    MessageBoxHelper.instance.DisplayMessage(MenuOptionString.m_CurrentLanguage.borderPrompt);
                }
            }
        }
        /// <summary>
        /// With both hands cleared, further OnDrag calls move nothing until the next OnBeginDrag
        /// finds the hand poses again.
        /// </summary>
        public override void OnEndDrag( PointerEventData eventData )
        {
            base.OnEndDrag(eventData);
            startRightDir = Vector3.zero;
            startRightPos = Vector3.zero;
            startLeftDir = Vector3.zero;
            startLeftPos = Vector3.zero;
            leftHand = null;
            rightHand = null;
            this.EndFollow();
        }
    }
}
