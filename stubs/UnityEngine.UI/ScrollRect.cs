// Stand-in for Unity UI ScrollRect: drag and scroll move the content, kept inside the view (no inertia or elastic tween).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private float m_ScrollSensitivity = 1f;

        private Vector2 m_PointerStartLocalCursor;
        private Vector2 m_ContentStartPosition;
        private bool m_Dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Dragging = false;
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 localCursor;
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() ||
                !RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor))
            {
                return;
            }
            SetContentAnchoredPosition(Clamp(m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor)));
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null)
            {
                return;
            }
            Vector2 delta = data.scrollDelta;
            delta.y *= -1f;
            if (m_Vertical && !m_Horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    delta.y = delta.x;
                }
                delta.x = 0f;
            }
            if (m_Horizontal && !m_Vertical)
            {
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
                {
                    delta.x = delta.y;
                }
                delta.y = 0f;
            }
            SetContentAnchoredPosition(Clamp(m_Content.anchoredPosition + delta * m_ScrollSensitivity));
        }

        /// <summary>Moves the content along the enabled axes only.</summary>
        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            Vector2 current = m_Content.anchoredPosition;
            if (!m_Horizontal)
            {
                position.x = current.x;
            }
            if (!m_Vertical)
            {
                position.y = current.y;
            }
            if (position != current)
            {
                m_Content.anchoredPosition = position;
            }
        }

        /// <summary>Shifts a content position so that the content covers the view (a smaller content sits by its pivot).</summary>
        private Vector2 Clamp(Vector2 position)
        {
            RectTransform view = viewRect;
            Rect cr = m_Content.rect;
            Vector3 a = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(cr.xMin, cr.yMin, 0f)));
            Vector3 b = view.InverseTransformPoint(m_Content.TransformPoint(new Vector3(cr.xMax, cr.yMax, 0f)));
            Vector2 shift = position - m_Content.anchoredPosition;
            Rect vr = view.rect;
            float[] cMin = { Mathf.Min(a.x, b.x) + shift.x, Mathf.Min(a.y, b.y) + shift.y };
            float[] cMax = { Mathf.Max(a.x, b.x) + shift.x, Mathf.Max(a.y, b.y) + shift.y };
            float[] vMin = { vr.xMin, vr.yMin };
            float[] vMax = { vr.xMax, vr.yMax };
            float[] pivot = { m_Content.pivot.x, m_Content.pivot.y };
            float[] offset = new float[2];
            for (int i = 0; i < 2; i++)
            {
                float excess = (vMax[i] - vMin[i]) - (cMax[i] - cMin[i]);
                if (excess > 0f)
                {
                    cMin[i] -= excess * pivot[i];
                    cMax[i] += excess * (1f - pivot[i]);
                }
                if (cMin[i] > vMin[i])
                {
                    offset[i] = vMin[i] - cMin[i];
                }
                else if (cMax[i] < vMax[i])
                {
                    offset[i] = vMax[i] - cMax[i];
                }
            }
            return position + new Vector2(offset[0], offset[1]);
        }
    }
}
