/*
 * Selectable that colors the first child Text to show pressed, disabled or default states, and
 * lets other code subscribe to enter, exit, down and up pointer events through SetTriggerAction.
 * Selected and Enabled set the color from outside. The pointer handlers pass events on only while
 * the button is interactable, and a release also resets the color and fires clickEvent. The mutex
 * and multifunction buttons build on these handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Library;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace VrPlayer.UGUI
{

    /// <summary>
    /// Serializable so these events can be wired in the Inspector; TextFontEvent passes the pointer
    /// data to its listeners.
    /// </summary>
    [Serializable]
    public class TextFontEvent : UnityEvent<PointerEventData> { }
    [Serializable]
    public class ButtonClickEvent : UnityEvent { }

    public class TextColoredButton : Selectable
    {
        public Color pressedColor = new Color(3 / 255.0f, 204 / 255.0f, 1f, 1f);
        public Color disabledColor = new Color(89 / 255.0f, 109 / 255.0f, 132 / 255.0f, 1f);
        public Color defaultColor = Color.white;

        private bool selected = false;

        public ButtonClickEvent clickEvent = new ButtonClickEvent();
        /// <summary>
        /// Private and unserialized, so they start empty and get listeners only through
        /// SetTriggerAction.
        /// </summary>
        TextFontEvent pointerUp = new TextFontEvent();
        TextFontEvent pointerDown = new TextFontEvent();
        TextFontEvent pointerEnter = new TextFontEvent();
        TextFontEvent pointerExit = new TextFontEvent();

        Text _context;
        /// <summary>
        /// Finds the first Text below this object, inactive ones included, on first use and caches
        /// it; later reads reuse it until that Text is destroyed.
        /// </summary>
        Text context
        {
            get
            {
                if (_context == null)
                {
                    _context = GetComponentInChildren<Text>(true);
                }
                return _context;
            }
        }

        public string display
        {
            get { return context.text; }
            set { context.text = value; }
        }

        /// <summary>
        /// Only the four pointer types are accepted; any other type is logged as an error and
        /// nothing is added. DeleteTriggerAction needs the same delegate that was added in order to
        /// remove it.
        /// </summary>
        public void SetTriggerAction(EventTriggerType type, UnityAction<PointerEventData> callback)
        {
            switch (type)
            {
                case EventTriggerType.PointerEnter:
                    pointerEnter.AddListener(callback);
                    break;
                case EventTriggerType.PointerExit:
                    pointerExit.AddListener(callback);
                    break;
                case EventTriggerType.PointerDown:
                    pointerDown.AddListener(callback);
                    break;
                case EventTriggerType.PointerUp:
                    pointerUp.AddListener(callback);
                    break;
                default:
                    LogManager.Error(" Input error");
                    break;
            }
        }

        public void DeleteTriggerAction(EventTriggerType type, UnityAction<PointerEventData> callback)
        {
            switch (type)
            {
                case EventTriggerType.PointerEnter:
                    pointerEnter.RemoveListener(callback);
                    break;
                case EventTriggerType.PointerExit:
                    pointerExit.RemoveListener(callback);
                    break;
                case EventTriggerType.PointerDown:
                    pointerDown.RemoveListener(callback);
                    break;
                case EventTriggerType.PointerUp:
                    pointerUp.RemoveListener(callback);
                    break;
                default:
                    LogManager.Error(" Input error");
                    break;
            }
        }

        public void SetTextContext(string text)
        {
            display = text;
            context.text = text;
        }

        public void SetPressedColor()
        {
            context.color = pressedColor;
        }

        public void SetDisabledColor()
        {
            context.color = disabledColor;
        }

        public void ResumeTextFontColor()
        {
            context.color = defaultColor;
        }

        protected override void Awake()
        {
            base.Awake();
        }
		
		void OnEnale()
		{
            display = context.text;
        }
		
        protected override void OnDisable()
        {
            base.OnDisable();
        }

        /// <summary>
        /// Stores the flag and sets the text color; a later release resets to the default color
        /// even when this flag is set, which is why BrowserMutexButton skips the base release on
        /// its selected button.
        /// </summary>
        public void Selected(bool enable)
        {
            selected = enable;
            if (selected)
            {
                SetPressedColor();
            }
            else
            {
                ResumeTextFontColor();
            }
        }

        /// <summary>
        /// Changes interactable and color together; a disabled button keeps the disabled color
        /// because the pointer handlers below recolor only while interactable.
        /// </summary>
        public void Enabled(bool enable)
        {
            if (enable)
            {
                interactable = true;
                ResumeTextFontColor();
            }
            else
            {
                interactable = false;
                SetDisabledColor();
            }
        }

        /// <summary>
        /// The base Selectable handler runs even when the button is not interactable; only the tint
        /// and the listeners are gated.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (interactable)
            {
                SetPressedColor();
                pointerDown.Invoke(eventData);
            }
        }

        /// <summary>
        /// Order: color back to default, then pointerUp listeners, then clickEvent, so listeners
        /// may recolor after the reset.
        /// </summary>
        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            if (interactable)
            {
                ResumeTextFontColor();
                pointerUp.Invoke(eventData);

                clickEvent.Invoke();
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            if (interactable)
            {
                pointerEnter.Invoke(eventData);
            }
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            if (interactable)
            {
                pointerExit.Invoke(eventData);
            }
        }
    }
}
