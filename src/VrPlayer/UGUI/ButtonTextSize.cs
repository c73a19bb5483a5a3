/*
 * Gives a button with a child named "Text" a hover colour and a size that fits its text. Awake
 * finds the child's Text, RectTransform and ContentImmediate. Start hooks clicks to the
 * overridable OnClickProcess, remembers the text colour and resizes the button. Pointer enter and
 * exit swap colours only while interactable is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace VrPlayer.UGUI
{
    public class ButtonTextSize : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Color selectColor = new Color(3.0f / 255, 204.0f / 255, 1.0f, 1.0f);

        protected Text font;
        protected bool interactable = true;
        protected RectTransform buttonRect;
        protected RectTransform textRect;
        Button _button;
        Color textColor;
        ContentImmediate contentImmediate;

        protected Button button
        {
            get
            {
                if (_button == null)
                {
                    _button = GetComponent<Button>();
                }
                return _button;
            }
        }

        public virtual void Awake()
        {
            buttonRect = GetComponent<RectTransform>();

            // Throws in Awake if no child named "Text" exists, since the result is used unchecked.
            Transform textTransform = transform.Find("Text");
            font = textTransform.GetComponent<Text>();
            textRect = textTransform.GetComponent<RectTransform>();
            contentImmediate = textTransform.GetComponent<ContentImmediate>();
        }

        public void SetFontContext(string context)
        {
            if (font != null)
            {
                font.text = context;
            }
        }

        public virtual void Start()
        {
            button.onClick.AddListener(OnClickProcess);
            // Captured once so OnPointerExit can restore the colour the text had at start.
            textColor = font.color;
            // Runs after every Awake, so text that a subclass sets in Awake is what gets measured.
            buttonRect.sizeDelta = contentImmediate.GetPreferredSize();
        }

        public virtual void OnClickProcess()
        {

        }


        public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (interactable)
                font.color = selectColor;
        }

        public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (interactable)
                font.color = textColor;
        }
    }

}
