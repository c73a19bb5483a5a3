/*
 * Text button of which only one instance in the whole app counts as selected at a time, tracked
 * through the static selected field. Releasing an unselected button makes it the selection, tints
 * it and raises the unselect and select events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace VrPlayer.UGUI
{
    /// <summary>
    /// selected button can not send a click event
    /// </summary>
    public class BrowserMutexButton : TextColoredButton
    {
        /// <summary>
        /// Shared by every instance; lastSelected keeps the previous holder only when the selection
        /// moves to a different button.
        /// </summary>
        public static BrowserMutexButton selected = null;
        public static BrowserMutexButton lastSelected;
        public bool currentHasSelected = false;

        [System.Serializable]
        public class BrowserButtonEvent : UnityEvent { }
        public TextFontEvent onClick = new TextFontEvent();
        public BrowserButtonEvent onSelect = new BrowserButtonEvent();
        public BrowserButtonEvent onUnselect = new BrowserButtonEvent();

        protected override void OnEnable()
        {
            base.OnEnable();
            // Restores a selection saved in currentHasSelected, for example after a disable and
            // re-enable, since OnDisable only resets the color and keeps the flag.
            if (currentHasSelected)
            {
                selected = this;
                Selected(true);
            }
        }

        public void SetAsSelected()
        {
            if (selected != null)
            {
                selected.Selected(false);
                selected.currentHasSelected = false;

                if (selected.onUnselect != null)
                {
                    selected.onUnselect.Invoke();
                }

                if (selected != this)
                {
                    lastSelected = selected;
                }
            }

            selected = this;
            Selected(true);
            currentHasSelected = true;

            if (this.onSelect != null)
            {
                this.onSelect.Invoke();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Selected(false);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            // Skipping the base handler on the selected button keeps its pressed color and stops
            // clickEvent, while onClick below still fires on every release.
            if (selected != this)
            {
                base.OnPointerUp(eventData);
            }

            if (!currentHasSelected)
            {
                SetAsSelected();
            }

            onClick.Invoke(eventData);
        }
    }
}
