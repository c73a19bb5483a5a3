// Stand-in for Unity UI value controls: Slider (with pointer dragging) and Scrollbar (clamped values, change events).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// value is clamped to minValue..maxValue (rounded with wholeNumbers); a change invokes onValueChanged.
    /// Pressing or dragging with the left button sets the value from the pointer's place along the handle's
    /// (or fill's) parent rectangle; fillRect and handleRect anchors follow the value.
    /// </summary>
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, TopToBottom = 3 }

        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers = false;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); UpdateVisuals(); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); UpdateVisuals(); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); UpdateVisuals(); } }
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public virtual float value
        {
            get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        private int axis { get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? 0 : 1; } }

        private bool reverseValue { get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; } }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers)
            {
                newValue = Mathf.Round(newValue);
            }
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(newValue);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        private void UpdateVisuals()
        {
            float v = normalizedValue;
            if (m_FillRect != null)
            {
                var fillImage = m_FillRect.GetComponent<Image>();
                Vector2 min = Vector2.zero, max = Vector2.one;
                if (fillImage != null && fillImage.type == Image.Type.Filled)
                {
                    fillImage.fillAmount = v;
                }
                else if (reverseValue)
                {
                    min = SetAxis(min, axis, 1f - v);
                }
                else
                {
                    max = SetAxis(max, axis, v);
                }
                m_FillRect.anchorMin = min;
                m_FillRect.anchorMax = max;
            }
            if (m_HandleRect != null)
            {
                Vector2 min = SetAxis(Vector2.zero, axis, reverseValue ? 1f - v : v);
                Vector2 max = SetAxis(Vector2.one, axis, reverseValue ? 1f - v : v);
                m_HandleRect.anchorMin = min;
                m_HandleRect.anchorMax = max;
            }
        }

        private static Vector2 SetAxis(Vector2 v, int axis, float f)
        {
            return axis == 0 ? new Vector2(f, v.y) : new Vector2(v.x, f);
        }

        /// <summary>The pointer's place along the rectangle as 0..1, or -1 when it misses the rectangle's plane.</summary>
        private static float PointerFraction(RectTransform clickRect, PointerEventData eventData, int axis)
        {
            Vector2 local;
            if (clickRect == null || !RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, eventData.pressEventCamera, out local))
            {
                return -1f;
            }
            Rect r = clickRect.rect;
            float size = axis == 0 ? r.width : r.height;
            if (size <= 0f)
            {
                return -1f;
            }
            return Mathf.Clamp01(((axis == 0 ? local.x - r.x : local.y - r.y)) / size);
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
        }

        private void UpdateDrag(PointerEventData eventData)
        {
            RectTransform container = m_HandleRect != null ? m_HandleRect.parent as RectTransform : null;
            if (container == null && m_FillRect != null)
            {
                container = m_FillRect.parent as RectTransform;
            }
            float f = PointerFraction(container, eventData, axis);
            if (f >= 0f)
            {
                normalizedValue = reverseValue ? 1f - f : f;
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData))
            {
                return;
            }
            base.OnPointerDown(eventData);
            UpdateDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (MayDrag(eventData))
            {
                UpdateDrag(eventData);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }

    /// <summary>value is clamped to 0..1; a change invokes onValueChanged. No pointer dragging.</summary>
    public class Scrollbar : Selectable
    {
        [System.Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private float m_Value;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        protected virtual void Set(float input)
        {
            float old = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (old != m_Value)
            {
                m_OnValueChanged.Invoke(m_Value);
            }
        }
    }
}
