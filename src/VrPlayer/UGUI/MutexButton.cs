/*
 * Radio-style button: every enabled instance sits in one static list, and a release selects the
 * button and clears any other selected button that shares its parent transform. StatusTween
 * applies the pressed or normal text color and background sprite, and subclasses extend it for
 * more visuals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.Library;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
 
namespace VrPlayer.UGUI {
    public class MutexButton : Selectable {
       
        [Serializable]
        public class ButtonClickedEvent : UnityEvent {}

        public Text titleTarget;
        public Image backgroundTarget;

        public Sprite backgroundPressed;
        public Sprite backgroundNormal;
 
        public Color textPressed = new Color(3 / 255.0f, 204 / 255.0f, 1f, 1f);
        public Color textNormal = Color.white;

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// Filled in OnEnable and emptied in OnDisable, so a disabled sibling is not in the list
        /// and keeps its selected flag when another sibling is chosen.
        /// </summary>
        private static List<MutexButton> s_list = new List<MutexButton> ();
        public bool selected = false;

        public static List<MutexButton> allTitleButtons { get { return s_list; } }

        public MutexButton(){}

        /// <summary>
        /// Only a true value clears siblings; Select(false) touches this button alone. Grouping is
        /// by shared parent, so buttons under different parents never affect each other.
        /// </summary>
        protected void Select(bool enable){
            foreach (var item in s_list) {
                if (item == this) {
                    item.StatusTween (enable);
                    item.selected = enable;
                }
                else if (enable && item.selected && item.transform.parent.Equals(this.transform.parent)){
                    item.StatusTween (false);
                    item.selected = false;
                }
            }
        }

        protected virtual void StatusTween(bool enable)
        {
            if (enable)
            {
                titleTarget.color = textPressed;
                backgroundTarget.sprite = backgroundPressed;
            }
            else
            {
                titleTarget.color = textNormal;
                backgroundTarget.sprite = backgroundNormal;
            }
        }

        protected override void Awake ()
        {
            base.Awake ();
            // Applies the serialized starting state before any click, so a button marked selected
            // in the scene shows as pressed.
            StatusTween (selected);
        }

        protected override void OnEnable ()
        {
            base.OnEnable ();
            s_list.Add (this);
        }

        protected override void OnDisable ()
        {
            base.OnDisable ();
            s_list.Remove (this);
        }

        public override void OnPointerDown (PointerEventData eventData)
        {
            base.OnPointerDown (eventData);
        }

        public override void OnPointerUp (PointerEventData eventData)
        {
            base.OnPointerUp (eventData);
            // onClick runs before Select, so its listeners still see the earlier selection.
            onClick.Invoke ();
            Select (true);
        }
    }
}
