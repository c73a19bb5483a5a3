/*
 * Keeps the download-folder list in step with the path controller. Start subscribes to the
 * controller's notifies event and fills the list once with the folders the controller already
 * holds. Every later notification stores a copy of the new folder array, clears the existing items
 * and queues the new ones for asynchronous creation.
 */
using UnityEngine;
using VrPlayer.Front;

namespace VrPlayer.UGUI
{
    public class DownloadItemsDisplay : MonoBehaviour
    {
        //----------------------------------------------------Constants----------------------------------------------------
        //----------------------------------------------------Constants----------------------------------------------------

        //----------------------------------------------------Variables----------------------------------------------------
        public string[] m_Contents = null;
        //----------------------------------------------------Variables----------------------------------------------------

        //----------------------------------------------------Logic----------------------------------------------------
        DownloadPathController addrController = null;
        DownloadPathSettingContent contentTask = null;

        private void Start()
        {
            // Activated when okay button that locate the window named DownloadPath has been press
            addrController = GetComponentInChildren<DownloadPathController>();

            // Update
            contentTask = GetComponentInChildren<DownloadPathSettingContent>();
            // The subscription is never removed in the code shown, so it lasts as long as the
            // controller raises the event.
            addrController.notifies += OnRefreshItem;

            // The controller's contents are set in its Awake, which Unity runs before this Start
            // for active objects.
            OnRefreshItem(addrController.contents);
        }

        void OnRefreshItem(string[]contents)
        {
            // The array is cloned so later changes to the caller's array do not alter the stored
            // copy. A null array stays null.
            m_Contents = contents != null ? (string[])contents.Clone() : null;
            if (contentTask.items.Count > 0)
            {
                contentTask.RemoveAllItems();
            }

            // A null or empty array leaves the list cleared, with nothing added.
            if (contents != null && contents.Length > 0)
            {
                contentTask.AsyncAddItems(contents);
            }
        }
        //----------------------------------------------------Logic----------------------------------------------------
    }
}
