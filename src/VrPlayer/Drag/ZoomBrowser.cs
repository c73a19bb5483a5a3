/*
 * Zooms a browser screen by dragging. The pointer is projected onto the drag rectangle, and its
 * distance from the line through the screen center and m_EndPointer is divided by
 * startScreenDistance. That ratio times the starting scale becomes the new scale when it falls
 * inside the limits for plane or curved mode. Attached elements are then re-placed from their
 * stored local positions. Outside the limits, the border prompt is shown instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.Library;
using VrPlayer.UGUI;

namespace VrPlayer.Drag
{
    public class ZoomBrowser : Zoom2DObject
    {
        private const float BROWSER_MIN_FACTOR  = 8.5f;
        private const float BROWSER_MAX_FACTOR  = 56.2f;
        private const float BROWSER_CURVE_MAX_FACTOR = 2.2f;
        private const float BROWSER_CURVE_MIN_FACTOR = 0.34f;

        protected override void SetDragPosition(PointerEventData eventData)
        {
            float ratio = 0;
            Vector3 pointerPosition;
            if (dragTransform && RectTransformUtility.ScreenPointToWorldPointInRectangle(dragTransform, eventData.position, eventData.pressEventCamera, out pointerPosition)) {
                Vector3 localPointer = screenTransform.InverseTransformPoint(pointerPosition);
                // Nothing happens unless PointerInRightSize accepts the pointer's local position.
                if (PointerInRightSize(localPointer)) {
                    Vector3 position;
                    float distance = 0;
                    // For any other screen mode, distance stays 0 and neither scaling branch below
                    // runs.
                    if (screenMode == ScreenType.Screen_Plane) {
                        distance = GeometryTools.DisPoint2Line(pointerPosition, screenTransform.position, m_EndPointer);
                    }
                    else if (screenMode == ScreenType.Screen_Camber) {
                        distance = GeometryTools.DistanceOfPointToVector(screenTransform.position, m_EndPointer, pointerPosition);
                    }
                    ratio = distance / startScreenDistance;
                    LogManager.Debug(" pointerPosition = " + pointerPosition + " screen = " + screenTransform.position + " m_EndPointer = " + m_EndPointer + " distance = " + distance + " ratio = " + ratio);
                    // Example: startScreenDistance 2 and distance 3 give a ratio of 1.5. With
                    // StartScreenScale.x at 10, the factor is 15, inside the plane limits of 8.5
                    // to 56.2. If startScreenDistance is 0, the factor is infinite or NaN, so the
                    // range check fails and the prompt is shown.
                    float absFactor = Mathf.Abs(ratio * StartScreenScale.x);
                    if (screenMode == ScreenType.Screen_Plane) {
                        if (absFactor >= BROWSER_MIN_FACTOR && absFactor <= BROWSER_MAX_FACTOR) {
                            // Plane mode keeps the current z scale; curved mode below scales all
                            // three axes.
                            screenTransform.localScale = new Vector3(ratio * StartScreenScale.x, ratio * StartScreenScale.y, screenTransform.localScale.z);
                            // A successful zoom clears any earlier border prompt.
                            MessageBoxHelper.instance.DisplayMessage(string.Empty);
                            foreach (var item in keyCollection) {
                                if (localPositions.TryGetValue(item, out position)) {
                                    item.position = screenTransform.TransformPoint(position);
                                }
                            }
                        }
                        else {
                            MessageBoxHelper.instance.DisplayMessage(Front.MenuOptionString.m_CurrentLanguage.borderPrompt);
                        }
                    }
                    else if (screenMode == ScreenType.Screen_Camber) {
                        // Curved screens use the narrower range of 0.34 to 2.2, so a starting x
                        // scale of 1 with a ratio of 1.5 is accepted.
                        if (absFactor >= BROWSER_CURVE_MIN_FACTOR && absFactor <= BROWSER_CURVE_MAX_FACTOR) {
                            screenTransform.localScale = new Vector3(ratio * StartScreenScale.x, ratio * StartScreenScale.y, ratio * StartScreenScale.z);
                            MessageBoxHelper.instance.DisplayMessage(string.Empty);
                            foreach (var item in keyCollection) {
                                if (localPositions.TryGetValue(item, out position)) {
                                    item.position = screenTransform.TransformPoint(position);
                                }
                            }
                        }
                        else {
                            MessageBoxHelper.instance.DisplayMessage(Front.MenuOptionString.m_CurrentLanguage.borderPrompt);
                        }
                    }
                }
            }
        }
    }
}
