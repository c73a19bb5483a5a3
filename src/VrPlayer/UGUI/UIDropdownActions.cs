/*
 * Wraps a Dropdown with a names list kept in step with its options and turns index changes into
 * string callbacks. Awake seeds three placeholder names. Start shows baseNames and subscribes
 * OnValueChanged, which passes the selected option's text to every listener added through the
 * string overload. Since UpdateDropdownItems replaces baseNames, a list set after Awake but before
 * Start is what Start shows instead of the placeholders.
 */
using System.Collections.Generic;
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using VrPlayer.Library;

    public class UIDropdownActions : MonoBehaviour
    {

        private Dropdown _dropdownItem;
        private List<string> baseNames;

        private UnityAction<string> OnCallbacks;

        private Dropdown dropdownItem
        {
            get
            {
                if (_dropdownItem == null)
                {
                    _dropdownItem = GetComponent<Dropdown>();
                }
                return _dropdownItem;
            }
        }

        public void Awake()
        {
            baseNames = new List<string>();

            baseNames.Add("Option A");
            baseNames.Add("Option B");
            baseNames.Add("Option C");
        }

        void Start()
        {
            UpdateDropdownItems(baseNames);
            AddValueChangedListener(OnValueChanged);
        }

        public void UpdateDropdownItems(List<string> showNames)
        {

            // Rebuilds the options from scratch, selects the first and writes its text to the
            // caption; an empty list leaves no options and the caption untouched.
            dropdownItem.options.Clear();

            for (int i = 0; i < showNames.Count; i++)
            {
                var item = new Dropdown.OptionData();

                item.text = showNames[i];
                dropdownItem.options.Add(item);
            }
            dropdownItem.value = 0;
            if (dropdownItem.captionText != null && showNames.Count > 0)
            {
                dropdownItem.captionText.text = showNames[0];
            }
            // The list is copied, so later changes to the caller's list do not alter baseNames.
            baseNames = new List<string>(showNames);
        }

        /// <summary>
        /// Appends an option without changing the selection or the caption.
        /// </summary>
        public void AddDropdownItem(string newer) {
            Dropdown.OptionData item = new Dropdown.OptionData();
            item.text = newer;
            dropdownItem.options.Add(item);
            baseNames.Add(newer);
        }
        public void AddDropdownItems(List<string> newers){
            // Null or empty input is logged and ignored.
            if(newers == null || newers.Count == 0)
            {
                LogManager.Error("Input params error ");
                return;
            }

            foreach (var item in newers)
            {
                AddDropdownItem(item);
            }
        }

        /// <summary>
        /// Removes only the first option with this text and the first equal name; the selected
        /// index is not adjusted.
        /// </summary>
        public void DeleteDropdownItem(string removeItem){
            int index = 0;
            for (index = 0; index < dropdownItem.options.Count; index++)
            {
                var item = dropdownItem.options[index];
                if(item != null && item.text.Equals(removeItem))
                {
                    dropdownItem.options.Remove(item);
                    break;
                }
            }
            baseNames.Remove(removeItem);
        }

        public void DeleteDropdownItems(List<string> removeItems)
        {
            foreach(var item in removeItems)
            {
               DeleteDropdownItem(item);
            }
        }

        /// <summary>
        /// String listeners only hear changes made after Start has subscribed this handler.
        /// </summary>
        private void OnValueChanged(int index)
        {
            if(OnCallbacks != null){
                OnCallbacks(dropdownItem.options[index].text);
            }
        }
        public string GetCurrentValue()
        {
            // Needs at least one option; with none, the index lookup throws.
            return dropdownItem.options[dropdownItem.value].text;
        }
        public int GetCurrentIndex(){
            return dropdownItem.value;
        }

        public string GetValueByIndex(int index){
            return dropdownItem.options[index].text;
        }

        public void SetCurrentValue(string value){
            int index = 0;
            foreach (var item in dropdownItem.options)
            {
                // Example: with options "A", "B" and "C", the value "B" selects index 1; no match
                // leaves the selection as it was.
                if(!string.IsNullOrEmpty(item.text) && item.text.Equals(value))
                {
                    dropdownItem.value = index;
                    dropdownItem.captionText.text = value;
                    break;
                }

                index ++;
            }
        }
        public void SetCurrentValueByIndex(int index)
        {
            string text = dropdownItem.options[index].text;
            LogManager.Debug("text = "+text);
            dropdownItem.captionText.text = text;
            dropdownItem.value = index;
        }

        /// <summary>
        /// The int overload goes straight to the dropdown event; the string overload below is
        /// chained onto OnCallbacks.
        /// </summary>
        public void AddValueChangedListener(UnityAction<int> callback)
        {
            dropdownItem.onValueChanged.AddListener(callback);
        }

        public void AddValueChangedListener(UnityAction<string> callback)
        {
            OnCallbacks += callback;
        }

    }
}
