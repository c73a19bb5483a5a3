/*
 * Connects an address field and an Enter button, found as children by name, to the parent browser
 * panel. Clicking the address button opens the shared input method, seeded with the current text.
 * Each keystroke callback copies the typed text into the label. Either finishing input or pressing
 * Enter sends the label text to the panel and then releases the input method.
 */
using VrPlayer.Input;
using UnityEngine;
using UnityEngine.UI;

namespace VrPlayer.UGUI
{
    class BrowserPanelAddressInput : MonoBehaviour
    {
        //---------------------------------------------------------Constants-----------------------------------
        const string            addressStr = "Address";
        const string            enterStr = "Enter";
        //---------------------------------------------------------Constants-----------------------------------

        //----------------------------------------------------------Variables----------------------------------
        Button enterBtn = null;
        Button addressBtn = null;
        
        protected Text addressText = null;
        private UGUI_BrowserPanel browserPanel = null;
        //----------------------------------------------------------Variables----------------------------------

        //--------------------------------------------------------Logic---------------------------------------
        protected void Awake()
        {
            // Children are looked up by exact name. A missing child leaves its button null, and
            // the null checks in OnEnable and OnDisable then skip it.
            Transform child = transform.Find(enterStr);
            if (child)
                enterBtn = child.GetComponent<Button>();

            child = transform.Find(addressStr);
            if (child)
            {
                addressBtn = child.GetComponent<Button>();
                addressText = child.GetComponentInChildren<Text>(true);
            }

            // Searches upward from this object, so the panel may be this object or any ancestor.
            browserPanel = GetComponentInParent<UGUI_BrowserPanel>();
        }

        /// <summary>
        /// Listeners are added here and removed in OnDisable with the same delegates, so repeated
        /// enable/disable cycles never stack duplicate handlers.
        /// </summary>
        void OnEnable()
        {
            if (enterBtn != null)
                enterBtn.onClick.AddListener(AccessAddress);

            if (addressBtn != null)
                addressBtn.onClick.AddListener(OnClickHander);
        }

        void OnDisable()
        {
            if (enterBtn != null)
                enterBtn.onClick.RemoveListener(AccessAddress);

            if (addressBtn != null)
                addressBtn.onClick.RemoveListener(OnClickHander);
        }

        void OnClickHander()
        {
            // The current label text is passed as the starting input; HandlerCallback gets live
            // edits and EndInputHandler gets the final text.
            InputMethodManager.m_Instance.RegisterInputCb(HandlerCallback, 
                EndInputHandler, addressText.text);
        }

        void EndInputHandler(string context)
        {
            addressText.text = context;
            // Finishing input submits at once, so the user does not also have to press Enter.
            AccessAddress();
        }

        void HandlerCallback(string context, int length)
        {
            addressText.text = context;
        }

        protected void AccessAddress()
        {
            browserPanel.BrowserSetAddress(addressText.text);

            // Unregistered only after the address is handed over, so later keystrokes no longer
            // rewrite this label.
            InputMethodManager.m_Instance.UnRegisterInputCb();
        }
        //--------------------------------------------------------Logic---------------------------------------
    }
}
