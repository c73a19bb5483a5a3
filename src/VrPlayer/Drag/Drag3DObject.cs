/*
 * Lets a pointer grab an object and carry it rigidly, keeping the object's pose fixed relative to
 * a pose built from the pointer's screen ray. OnBeginDrag stores the object's offset and rotation
 * in that ray pose's local frame, and reparents each environment screen (sphere, hemisphere,
 * panel, curve and browser) under the object after saving its parent, rotation, world scale and
 * position. OnDrag rebuilds the ray pose and applies the stored offset, but only when the
 * reference transform, shifted by the same amount, would leave the head more than MIN_DISTANCE in
 * front of it. OnEndDrag restores each screen's parent, height, pitch, roll and scale while
 * keeping the yaw and horizontal position reached during the drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VRTK;
using VrPlayer.UGUI;
using VrPlayer.Environment;
using VrPlayer.Front;
using VrPlayer.Library;

namespace VrPlayer.Drag
{
    public class Drag3DObject : DragController
    {
        public struct Pose
        {
            public Vector3 pos;
            public Quaternion rot;

            public Pose(Vector3 p, Quaternion r) { pos = p; rot = r; }

            public Vector3 InverseTransformPoint(Vector3 point)
            {
                // For a given pose this reverses TransformPoint, so a point converted to local
                // space and back returns unchanged.
                return Quaternion.Inverse(rot) * (point - pos);
            }

            public Vector3 TransformPoint(Vector3 point)
            {
                return pos + rot * point;
            }
        }

        /// <summary>
        /// The pose's origin is the camera ray origin, its forward is the ray direction and its up
        /// follows the camera's up; cam must not be null.
        /// </summary>
        public static Pose GetEventPose(Vector2 screenPos, Camera cam)
        {
            Pose pose = new Pose();
            Ray ray = cam.ScreenPointToRay(screenPos);
            pose.pos = ray.origin;
            pose.rot = Quaternion.LookRotation(ray.direction, cam.transform.up);
            return pose;
        }
        //  The information of screen
        private class ScreenInfo
        {
            /// <summary>
            /// A non-null parent marks a screen captured by BeginFollowAllScreen that still has to
            /// be restored; EndFollowAllScreen clears it after restoring.
            /// </summary>
            public Transform parent;
            public Vector3 position = Vector3.zero;
            public Vector3 euler = Vector3.zero;
            public Vector3 scale = Vector3.zero;
        }

        /// <summary>
        /// Required by OnBeginDrag and OnDrag; its forward is used as the normal for the distance
        /// check against the head.
        /// </summary>
        [Header("The drag item reference")]
        [SerializeField]
        private Transform referTransform = null;
        /// <summary>
        /// Offset from the object to referTransform at drag start; OnDrag adds it to a candidate
        /// position to find where the reference would land.
        /// </summary>
        private Vector3 disReferPos = Vector3.zero;

        /// <summary>
        /// Only the event that began the drag moves the object, so OnDrag ignores events from other
        /// pointers.
        /// </summary>
        protected PointerEventData dragEvent;
        private Camera dragCam;

        /// <summary>
        /// Together with deltaRot, the object's pose in the local frame of the pointer pose
        /// captured at drag start.
        /// </summary>
        private Vector3 deltaPos;
        private Quaternion deltaRot;

        private Transform m_CurrentTransform;

        private Transform head = null;

        private ScreenInfo sphere = new ScreenInfo();
        private ScreenInfo hemisphere = new ScreenInfo();
        private ScreenInfo panel = new ScreenInfo();
        private ScreenInfo curve = new ScreenInfo();
        private ScreenInfo browser = new ScreenInfo();
        private BrowserScreenVertexs m_ScreenVertexs;

        /// <summary>
        /// Applies the saved pitch and roll but keeps the current yaw, and the saved height but the
        /// current x and z; for saved angles (10,30,0) and a current yaw of 90 the result is
        /// (10,90,0). Scale is set in world space to match the saved lossyScale.
        /// </summary>
        private void SetScreenInfo(Transform target, Vector3 euler, Vector3 scale, Vector3 position)
        {
            euler.y = target.eulerAngles.y;
            target.eulerAngles = euler;

            position.x = target.position.x;
            position.z = target.position.z;
            target.position = position;

            VRTK_SharedMethods.SetGlobalScale(target, scale);
        }


        //  Begin drag all screens
        private void BeginFollowAllScreen()
        {
            Transform screen = null;
            screen = EnvironmentRuntime.instance.sphere;
            // A screen is skipped when absent or when it is an ancestor of this object, since
            // parenting it under its own descendant is not possible.
            if( screen && !transform.IsChildOf( screen ) )
            {
                sphere.parent = screen.parent;
                sphere.euler = screen.eulerAngles;
                sphere.scale = screen.lossyScale;
                sphere.position = screen.position;
                // SetParent keeps the world pose here, so the screen does not jump and then moves
                // rigidly with the object.
                screen.SetParent(transform);
            }
            screen = EnvironmentRuntime.instance.hemisphere;
            if ( screen && !transform.IsChildOf(screen) )
            {
                hemisphere.parent = screen.parent;
                hemisphere.euler = screen.eulerAngles;
                hemisphere.scale = screen.lossyScale;
                hemisphere.position = screen.position;
                screen.SetParent(transform);
            }
            screen = EnvironmentRuntime.instance.panel;
            if ( screen && !transform.IsChildOf( screen )  )
            {
                panel.parent = screen.parent;
                panel.euler = screen.eulerAngles;
                panel.scale = screen.lossyScale;
                panel.position = screen.position;
                screen.SetParent(transform);
            }
            screen = EnvironmentRuntime.instance.curve;
            if ( screen && !transform.IsChildOf(screen) )
            {
                curve.parent = screen.parent;
                curve.euler = screen.eulerAngles;
                curve.scale = screen.lossyScale;
                curve.position = screen.position;
                screen.SetParent(transform);
            }
            screen = EnvironmentRuntime.instance.browser;
            if ( screen && !transform.IsChildOf(screen) )
            {
                browser.parent = screen.parent;
                browser.euler = screen.eulerAngles;
                browser.scale = screen.lossyScale;
                browser.position = screen.position;
                screen.SetParent(transform);
            }
        }

        //  End drag all screens
        private void EndFollowAllScreen()
        {
            Transform screen = null;
            screen = EnvironmentRuntime.instance.sphere;
            // Only screens captured at drag start, marked by a saved parent, are restored.
            if( screen && sphere.parent )
            {
                screen.SetParent(sphere.parent);
                sphere.parent = null;
                SetScreenInfo(screen, sphere.euler, sphere.scale, sphere.position);
            }
            screen = EnvironmentRuntime.instance.hemisphere;
            if( screen && hemisphere.parent )
            {
                screen.SetParent(hemisphere.parent);
                hemisphere.parent = null;
                SetScreenInfo(screen, hemisphere.euler, hemisphere.scale, hemisphere.position);
            }
            screen = EnvironmentRuntime.instance.panel;
            if( screen && panel.parent )
            {
                screen.SetParent(panel.parent);
                panel.parent = null;
                SetScreenInfo(screen, panel.euler, panel.scale, panel.position);
            }
            screen = EnvironmentRuntime.instance.curve;
            if( screen && curve.parent )
            {
                screen.SetParent(curve.parent);
                curve.parent = null;
                SetScreenInfo(screen, curve.euler, curve.scale, curve.position);
            }
            screen = EnvironmentRuntime.instance.browser;
            if( screen && browser.parent )
            {
                screen.SetParent(browser.parent);
                browser.parent = null;
                SetScreenInfo(screen, browser.euler, browser.scale, browser.position);
            }
        }
        //  Get vertical distance from head to the plane of window
        private float GetVerticalDistance(Vector3 center, Vector3 head, Vector3 normal)
        {
            Vector3 centerToHead = head - center;
            float verDistance = Vector3.Dot(centerToHead, normal.normalized);
            return verDistance;
        }


        public override void Awake()
        {
            base.Awake();
            // The browser vertex component is optional; when it is absent, enable and disable skip
            // the collider switch.
            m_ScreenVertexs = GetComponent<BrowserScreenVertexs>();
        }

        public override void OnEnable()
        {
            base.OnEnable();
            dragEvent = null;
            if ( m_ScreenVertexs )
            {
                m_ScreenVertexs.ChangeToBoxCollider(true);
            }
        }

        public override void OnDisable()
        {
            base.OnDisable();
            if ( m_ScreenVertexs )
            {
                m_ScreenVertexs.ChangeToBoxCollider(false);
            }
        }
        public override void Start()
        {
            base.Start();
            // Turns off the base class touch feedback of haptics, texture swaps and tint for this
            // object.
            SetTouchColor(false);
            m_CurrentTransform = transform;
            if( referTransform == null )
            {
                LogManager.Error("Drag reference equal null");
            }
        }

        /// <summary>
        /// Empty overrides keep the base haptic and texture handling from running.
        /// </summary>
        public override void OnTriggerEnter( Collider other )
        {
        }

        public override void OnTriggerExit( Collider other ) 
        {
        }
        public override void OnBeginDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
            dragEvent = eventData;
            // The camera of the raycaster that was hit is reused for every pose rebuilt during
            // this drag.
            dragCam = eventData.pointerPressRaycast.module.eventCamera;

            Pose pointerPoseNow = GetEventPose(eventData.position, dragCam);

            head = GetHeadSet();
            disReferPos = referTransform.position - transform.position;
            // For a pointer pose at the origin with identity rotation and the object at (0,0,2),
            // deltaPos is (0,0,2); if the pointer then turns 90 degrees about y, OnDrag places the
            // object at (2,0,0) and rotates it by the same amount.
            deltaPos = pointerPoseNow.InverseTransformPoint(m_CurrentTransform.position);
            deltaRot = Quaternion.Inverse(pointerPoseNow.rot) * m_CurrentTransform.rotation;

            // base.OnBeginDrag is not called, so the base tint and screenDeltaPosition are not set
            // here; useOperate is set directly instead.
            this.BeginFollowAllScreen();
            this.BeginFollow();
            DragController.useOperate = true;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if ( dragEvent == eventData )
            {
                Pose eventPose = GetEventPose(eventData.position, dragCam);

                Vector3 prePos = eventPose.TransformPoint(deltaPos);
                Vector3 virPos = prePos + disReferPos;

                float verDistance = GetVerticalDistance(virPos, head.position, referTransform.forward);

                // A rejected frame leaves the object at its last accepted pose, and the next
                // accepted frame snaps it to the pointer pose.
                if ( verDistance > MIN_DISTANCE )
                {
                    m_CurrentTransform.position = prePos;
                    m_CurrentTransform.rotation = eventPose.rot * deltaRot;

                    MessageBoxHelper.instance.DisplayMessage(string.Empty);
                }
                else
                {
                    MessageBoxHelper.instance.DisplayMessage(MenuOptionString.m_CurrentLanguage.borderPrompt);
                }
            }
        }

        /// <summary>
        /// base.OnEndDrag is not called, so useOperate is cleared here directly; screens are
        /// restored before the followers are returned to their parent.
        /// </summary>
        public override void OnEndDrag(PointerEventData eventData)
        {
            dragEvent = null;
            dragCam = null;
            this.EndFollowAllScreen();
            this.EndFollow();
            DragController.useOperate = false;
            head = null;
        }
    }
}
