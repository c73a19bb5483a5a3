/*
 * Selectable that swaps the target Image between sprites on hover, exit, press and release and
 * tints it while pressed, raising OnButtonClicked on each release over the interactable button.
 */
using System;
using UnityEngine;
using VrPlayer.Library;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
namespace VrPlayer.UGUI{
    internal class ComplexButton : Selectable
    {
        [Serializable]
        public sealed class ButtonClickedEvent : UnityEvent
        {
        }

        public Sprite normal;
        public Sprite highlighted;
        public Sprite pressed;
        public Sprite disabled;

        public Image target;

        public Color pressedColor = new Color(200 / 255.0f, 200 / 255.0f, 1f, 1f);

        public ComplexButton.ButtonClickedEvent OnButtonClicked = new ComplexButton.ButtonClickedEvent();

        private bool m_PointerInside;

        public override void OnPointerEnter (PointerEventData eventData)
        {
            base.OnPointerEnter (eventData);
            target.sprite = highlighted;
            m_PointerInside = true;
        }

        public override void OnPointerExit (PointerEventData eventData)
        {
            base.OnPointerExit (eventData);
            target.sprite = normal;
            m_PointerInside = false;
        }

        public override void OnPointerDown (PointerEventData eventData)
        {
            base.OnPointerDown (eventData);
            target.sprite = pressed;

            target.color = pressedColor;
        }

        public override void OnPointerUp (PointerEventData eventData)
        {
            base.OnPointerUp (eventData);
            // Release returns to the normal sprite and plain white, not to the highlighted sprite,
            // even while the pointer is still over the button; OnButtonClicked fires only when the
            // button is interactable and the pointer is still over it.
            target.sprite = normal;
            target.color = Color.white;

            if (IsInteractable() && m_PointerInside)
                OnButtonClicked.Invoke ();
        }
    }
}
