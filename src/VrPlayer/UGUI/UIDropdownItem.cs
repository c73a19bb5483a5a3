/*
 * Base dropdown that mirrors a string array. Subclasses fill currentMenuString and oldMenuString
 * as separate arrays, and Start shows the names. Each Update compares the two arrays element by
 * element and, on any difference, rebuilds the options and copies current into old. Awake and
 * Update are public non-virtual, so a subclass declaring its own hides them and must call them
 * explicitly.
 */
using System.Collections.Generic;
using System;
using VrPlayer.Library;
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class UIDropdownItem : MonoBehaviour
    {

        private Dropdown dropdownItem;
        private List<string> tempNames;
        protected string[] oldMenuString;
        protected string[] currentMenuString;
        public void Update()
        {
            if(MenuStringChanged())
            {
                AddNames();
                UpdateDropdownView(tempNames);
                // CopyTo writes into the existing old array, which must be at least as long as the
                // current one.
                this.currentMenuString.CopyTo(this.oldMenuString,0);
            }
        }

        private void AddNames()
        {
            tempNames.Clear();
            for (int i = 0; i < currentMenuString.Length; i++)
            {
                tempNames.Add(currentMenuString[i]);
            }
        }

        public void Awake()
        {
            dropdownItem = GetComponent<Dropdown>();
            tempNames = new List<string>();
        }

        void Start()
        {
            AddNames();
            UpdateDropdownView(tempNames);
        }
        private void UpdateDropdownView(List<string> showNames)
        {
            dropdownItem.options.Clear();

            for (int i = 0; i < showNames.Count; i++)
            {
                var item = new Dropdown.OptionData();

                item.text = showNames[i];
                dropdownItem.options.Add(item);
            }
            // Needs at least one name, since the caption is set from the first.
            dropdownItem.captionText.text = showNames[0];
        }

        private bool MenuStringChanged()
        {
            uint i = 0;
            for (i = 0; i < this.currentMenuString.Length; i++)
            {
                if (!currentMenuString[i].Equals(oldMenuString[i])) {
                    return true;
                }
            }
            return false;

        }
    }

}
