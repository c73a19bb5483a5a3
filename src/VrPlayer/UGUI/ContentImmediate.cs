/*
 * Measures a content-fitted element at once instead of waiting for the next layout pass.
 * GetPreferredSize rebuilds the layout now, then reads each axis using the mode set on the
 * ContentSizeFitter on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(ContentSizeFitter))]
    public class ContentImmediate : MonoBehaviour
    {
        RectTransform m_RectTransform;
        ContentSizeFitter m_ContentSizeFitter;

        RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                {
                    m_RectTransform = GetComponent<RectTransform>();
                }
                return m_RectTransform;
            }
        }

        ContentSizeFitter contentSizeFitter
        {
            get
            {
                if (m_ContentSizeFitter == null)
                {
                    m_ContentSizeFitter = GetComponent<ContentSizeFitter>();
                }
                return m_ContentSizeFitter;
            }
        }

        /// <summary>
        /// Axis 0 reads horizontalFit and axis 1 reads verticalFit; MinSize returns the minimum
        /// size, and every other mode, Unconstrained included, returns the preferred size.
        /// </summary>
        float HandleSelfFittingAlongAxis(int axis)
        {
            ContentSizeFitter.FitMode fitting = (axis == 0 ? contentSizeFitter.horizontalFit : contentSizeFitter.verticalFit);
            if (fitting == ContentSizeFitter.FitMode.MinSize)
                return LayoutUtility.GetMinSize(rectTransform, axis);
            else
                return LayoutUtility.GetPreferredSize(rectTransform, axis);
        }

        public Vector2 GetPreferredSize()
        {
            // Without this rebuild, text changed this frame would report the size from before the
            // change.
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
            return new Vector2(HandleSelfFittingAlongAxis(0), HandleSelfFittingAlongAxis(1));
        }
    }
}
