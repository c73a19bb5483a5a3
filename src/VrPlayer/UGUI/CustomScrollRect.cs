/*
 * Replaces ScrollRect's wheel scrolling with positioning measured from where the last drag began.
 * OnBeginDrag records the content's anchored position for left-button drags on an active rect.
 * OnDrag passes plain drags to the base class but ignores events that carry a scroll delta.
 * OnScroll maps the wheel delta onto a position between that recorded start and the ends of the
 * scrollable range.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VrPlayer.UGUI
{
    public class CustomScrollRect : ScrollRect
    {
            //----------------------------------------------------Constants----------------------------------------------------
        //----------------------------------------------------Constants----------------------------------------------------

        //----------------------------------------------------Variables----------------------------------------------------
        private Vector2 m_CustomContentStartPosition = Vector2.zero;
        
        //----------------------------------------------------Variables----------------------------------------------------

        //----------------------------------------------------Logic----------------------------------------------------
        public override void OnBeginDrag(PointerEventData eventData)
        {
            
            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            if (!IsActive())
                return;
            // This stored start is the reference every later OnScroll measures from, until the
            // next drag begins.
            m_CustomContentStartPosition = content.anchoredPosition;

            Debug.Log("OnBeginDrag m_CustomContentStartPosition = " + this.m_CustomContentStartPosition);

            base.OnBeginDrag(eventData);
        }
        
        public override void OnDrag(PointerEventData eventData)
        {
            if(eventData.scrollDelta == Vector2.zero)
            { 
                base.OnDrag(eventData);
            }
        }

        public override void OnScroll(PointerEventData data)
        {
            // The base OnScroll is never called, so the ScrollRect's own scroll sensitivity and
            // inertia do not apply to wheel input.
            if (data.scrollDelta != Vector2.zero)
            {
                // Scrollable distance: how much taller the content is than the viewport.
                var extend = content.rect.size.y - viewRect.rect.size.y;
                // Clamping keeps the fraction in [-1, 1]. Positive moves y toward 0 and negative
                // toward extend. With start y 200 and extend 600: delta 0.5 gives 100, delta -0.5
                // gives 200 + 400 * 0.5 = 400, and ±1 gives 0 or 600.
                var scrollValue = Mathf.Clamp(data.scrollDelta.y, -1.0f, 1.0f);
                var limitValue = m_CustomContentStartPosition;
                if (scrollValue > 0.0f)
                {
                    limitValue.y *= (1.0f - scrollValue);
                }
                else
                {
                    limitValue.y += (extend - limitValue.y) * Mathf.Abs(scrollValue);
                }

                // The result is not cumulative. Repeated scroll events of the same size land on
                // the same position rather than stepping further.
                SetContentAnchoredPosition(limitValue);
            }
        }
        //----------------------------------------------------Logic----------------------------------------------------
    }
}
