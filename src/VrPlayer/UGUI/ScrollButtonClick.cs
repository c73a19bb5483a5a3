/*
 * Base for list items that must tell a tap from a scroll drag. OnPointerDown records the
 * world-space press point and the time. OnDrop measures the release against them and calls the
 * virtual OnScrollButtonClick only for a short, nearly still press. Start must run before any
 * press, including from subclasses that override it through base.Start.
 */
using UnityEngine;
using VrPlayer.Library;
using UnityEngine.EventSystems;

namespace VrPlayer.UGUI
{
    public class ScrollButtonClick : MonoBehaviour, IPointerDownHandler, IDropHandler
    {
        private Vector3 m_StartDrag = Vector3.zero;
        private float m_StartTime;
        const float distanceDelta = 1.0f;
        const float timeDelta = 0.2f;
        float clickDelta = distanceDelta;

        private RectTransform m_ThisRt;

        private void InitRectangleHeight()
        {
            float rectHeight = 0f;
            Vector3[] corners = new Vector3[4];
            m_ThisRt.GetWorldCorners(corners);

            // Unity orders world corners bottom-left, top-left, top-right, bottom-right. If the
            // first two share a y, the rect is turned, so the first and third corners give the
            // height instead.
            if (corners[0].y != corners[1].y)
            {
                rectHeight = Mathf.Abs(corners[0].y - corners[1].y);
            }
            else if(corners[0].y != corners[2].y)
            {
                rectHeight = Mathf.Abs(corners[0].y - corners[2].y);
            }

            rectHeight = Mathf.Abs(rectHeight);

            // The tap threshold is the height capped at 1 world unit: a 0.4-high row allows 0.4 of
            // movement, and a 3-high row allows 1.
            clickDelta = Mathf.Min(rectHeight, distanceDelta);
            LogManager.Debug(gameObject.name + " clickDelta = " + clickDelta + " rectHeight = " + rectHeight);
        }

        // Use this for initialization
        public virtual void Start ()
        {
            m_ThisRt = GetComponent<RectTransform>();
            InitRectangleHeight();
        }
	
        public virtual void OnScrollButtonClick()
        {

        }

        public void OnPointerDown(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToWorldPointInRectangle(m_ThisRt, eventData.position, eventData.enterEventCamera, out m_StartDrag);
            m_StartTime = Time.time;

            LogManager.Debug("--- OnPointerDown m_StartDrag = " + m_StartDrag + " m_StartTime = " + m_StartTime);
        }

        public void OnDrop(PointerEventData eventData)
        {
            float m_EndTime = Time.time;
            Vector3 m_EndDrag = Vector3.zero;

            float distance = 0.0f;
            float usedTime = 0.0f;

            Vector3 offset = Vector3.zero;

            RectTransformUtility.ScreenPointToWorldPointInRectangle(m_ThisRt, eventData.position, eventData.enterEventCamera, out m_EndDrag);

            offset = m_EndDrag - m_StartDrag;
            // Only movement along the item's up axis counts; sideways jitter is projected away.
            offset = Vector3.Project(offset, m_ThisRt.up);
            distance = offset.magnitude;
            usedTime = m_EndTime - m_StartTime;

            LogManager.Debug(gameObject.name + " distance = " + distance + " m_EndTime = " + m_EndTime + " usedTime = " + usedTime + " clickDelta = " + clickDelta);

            // Example: pressed at 5.00 s and released at 5.15 s with 0.3 of movement against a 0.4
            // threshold and no wheel scroll counts as a tap.
            if (distance < clickDelta && usedTime < timeDelta && eventData.scrollDelta==Vector2.zero)
            {
                OnScrollButtonClick();
            }
        }
    }
}
