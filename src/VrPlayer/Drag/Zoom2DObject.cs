/*
 * Resizes a screen object while one of its handles is dragged. The pointer's distance from the
 * screen's vertical axis is divided by the screen's half-width measured when the drag began, and
 * the result scales the scale the drag started from. Start records each sibling transform's
 * position in screen-local space, and after every accepted rescale those siblings are moved back
 * to the same local spots, so they stay attached to the resized screen. OnBeginDrag takes these
 * snapshots and makes a temporary RectTransform for pointer projection, and OnEndDrag destroys it,
 * so OnDrag acts only between the two.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.Library;

namespace VrPlayer.Drag
{
    public class Zoom2DObject : DragController
    {
        
        /// <summary>
        /// Bounds on the absolute value of ratio times the starting x scale. The panel pair applies
        /// to plane screens and the curve pair to camber screens.
        /// </summary>
        private const float PANEL_MAX_FACTOR = 960f;
        private const float PANEL_MIN_FACTOR = 154f;
        private const float CURVE_MAX_FACTOR = 2.2f;
        private const float CURVE_MIN_FACTOR = 0.34f;
        protected RectTransform dragTransform;
        protected Transform screenTransform;
        GameObject rectTemplate;
        protected float startScreenDistance;
        protected Vector3 StartScreenScale;
        protected Vector3 m_EndPointer = Vector3.zero;
        /// <summary>
        /// Live key view of localPositions, so it sees any later changes to the dictionary.
        /// </summary>
        protected System.Collections.Generic.Dictionary<Transform, Vector3>.KeyCollection keyCollection;
        /// <summary>
        /// Sibling positions in the screen's local space, captured once in Start before any zoom.
        /// </summary>
        protected System.Collections.Generic.Dictionary<Transform, Vector3> localPositions = new System.Collections.Generic.Dictionary<Transform, Vector3>();
        private BoxCollider boxcollider;
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void Awake()
        {
            base.Awake();
        }
        public override void Start()
        {
            base.Start();
            screenTransform = screenObject.GetComponent<Transform>();
            System.Collections.Generic.List<Transform> brothers = UnityLib.GetScreenBrothers(screenTransform);
            Vector3 dp;
            foreach (Transform child in brothers) {
                dp = screenTransform.InverseTransformPoint(child.position);
                // Dictionary.Add throws if the same sibling appears twice in the list.
                localPositions.Add(child, dp);
            }
            keyCollection = localPositions.Keys;
            boxcollider = screenTransform.GetComponent<BoxCollider>();
        }
        float CalculateHalfLength()
        {
            // The local point at half the collider's x size already includes the current scale.
            // Example: size.x 2 and localScale.x 3 with unscaled parents give a world distance of
            // 3.
            Vector3 size = screenTransform.TransformPoint(new Vector3(boxcollider.size.x,0,0) * 0.5f);
            return Vector3.Distance(size, screenTransform.position);
        }
        public override void OnTriggerEnter(Collider other)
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
            // Both snapshots are taken once per drag, so each drag frame scales relative to the
            // drag start instead of compounding.
            StartScreenScale = screenTransform.localScale;
            startScreenDistance = CalculateHalfLength();
            // Gives RectTransformUtility a plane at the handle's pose, onto which screen-space
            // pointer positions are projected.
            rectTemplate = new GameObject("RectTransform");
            dragTransform = rectTemplate.AddComponent<RectTransform>();
            dragTransform.position = transform.position;
            dragTransform.rotation = transform.rotation;
            dragTransform.localScale = transform.localScale;
            Vector3 localPosition = screenTransform.InverseTransformPoint(transform.position);
            // A handle exactly at local y 0 counts as the lower side.
            float side = localPosition.y > 0 ? 1f : -1f;
            // Together with the screen position, this point defines the vertical axis that pointer
            // distances are measured from.
            m_EndPointer = screenTransform.TransformPoint(new Vector3(0, boxcollider.size.y, 0)*side);
        }

        /// <summary>
        /// Base OnDrag is not called here.
        /// </summary>
        public override void OnDrag(PointerEventData eventData)
        {
            SetDragPosition(eventData);
        }
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            // Nulling dragTransform makes SetDragPosition ignore any later drag events.
            Destroy(rectTemplate);
            rectTemplate = null;
            dragTransform = null;
        
        }
        /// <summary>
        /// True only when the handle and the pointer share the sign of local x. A pointer on the
        /// axis or past it gives a product of zero or less and is ignored.
        /// </summary>
        protected bool PointerInRightSize(Vector3 pointer)
        {
            Vector3 localPosition = screenTransform.InverseTransformPoint(transform.position);
            float multiple = localPosition.x * pointer.x;
            if (multiple > 0) {
                return true;
            }
            return false;
        }
        protected virtual void SetDragPosition(PointerEventData eventData)
        {
            float ratio = 0;
            Vector3 pointerPosition;
            // Nothing happens before OnBeginDrag, after OnEndDrag, or when the pointer ray misses
            // the handle's plane.
            if (dragTransform && RectTransformUtility.ScreenPointToWorldPointInRectangle(dragTransform, eventData.position, eventData.pressEventCamera, out pointerPosition)) {
                Vector3 localPointer = screenTransform.InverseTransformPoint(pointerPosition);
                if (PointerInRightSize(localPointer)) {
                    Vector3 position;
                    float distance = 0;
                    if (screenMode == ScreenType.Screen_Plane) {
                        distance = GeometryTools.DisPoint2Line(pointerPosition, screenTransform.position, m_EndPointer);
                    }
                    else if (screenMode == ScreenType.Screen_Camber) {
                        distance = GeometryTools.DistanceOfPointToVector(screenTransform.position, m_EndPointer, pointerPosition);
                    }
                    // Example: a half-width of 3 at drag start and a pointer distance of 4.5 give
                    // a ratio of 1.5.
                    ratio = distance / startScreenDistance;
                    LogManager.Debug(" pointerPosition = " + pointerPosition + " screen = " + screenTransform.position + " m_EndPointer = " + m_EndPointer + " distance = " + distance + " ratio = " + ratio);
                    if (screenMode == ScreenType.Screen_Plane || screenMode == ScreenType.Screen_Camber) {
                        // Example for a plane screen: a start scale x of 400 with ratio 2 gives
                        // 800, which is accepted. Ratio 2.5 gives 1000, which is rejected and
                        // shows the border prompt.
                        float absFactor = Mathf.Abs(ratio * StartScreenScale.x);
                        if (screenMode == ScreenType.Screen_Plane) {
                            if (absFactor >= PANEL_MIN_FACTOR && absFactor <= PANEL_MAX_FACTOR) {
                                // Plane screens keep their z scale.
                                screenTransform.localScale = new Vector3(ratio * StartScreenScale.x, ratio * StartScreenScale.y, screenTransform.localScale.z);
                                // An empty message clears any earlier border prompt.
                                UGUI.MessageBoxHelper.instance.DisplayMessage(string.Empty);
                                foreach (var item in keyCollection) {
                                    if (localPositions.TryGetValue(item, out position)) {
                                        // Converting the stored local position back to world space
                                        // with the new scale moves each sibling by the same
                                        // factor.
                                        item.position = screenTransform.TransformPoint(position);
                                    }
                                }
                            }
                            else {
                                UGUI.MessageBoxHelper.instance.DisplayMessage(Front.MenuOptionString.m_CurrentLanguage.borderPrompt);
                            }
                        }
                        else if (screenMode == ScreenType.Screen_Camber) {
                            if (absFactor >= CURVE_MIN_FACTOR && absFactor <= CURVE_MAX_FACTOR) {
                                // Camber screens scale z as well, so the curve depth grows
                                // together with the width.
                                screenTransform.localScale = new Vector3(ratio * StartScreenScale.x, ratio * StartScreenScale.y, ratio * StartScreenScale.z);
                                UGUI.MessageBoxHelper.instance.DisplayMessage(string.Empty);
                                foreach (var item in keyCollection) {
                                    if (localPositions.TryGetValue(item, out position)) {
                                        item.position = screenTransform.TransformPoint(position);
                                    }
                                }
                            }
                            else {
                                UGUI.MessageBoxHelper.instance.DisplayMessage(Front.MenuOptionString.m_CurrentLanguage.borderPrompt);
                            }
                        }
                    }
                }
            }
        }
    }
}
