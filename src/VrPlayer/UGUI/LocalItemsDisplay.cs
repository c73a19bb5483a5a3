/*
 * Feeds the current directory listing from the child AddressController into the child loop list.
 * LocalDisplayContent closes the generic UILoopContent over LocalItemHandler so it can sit on an
 * object and be found as a component. Start subscribes to directory changes and loads the first
 * listing. Each change unloads the old items before loading the new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.PlayController;
using VrPlayer.DatabaseHelper;
using VrPlayer.UGUI;

public class LocalDisplayContent :UILoopContent<LocalItemHandler>
{ }

namespace VrPlayer.UGUI
{
    public class LocalItemsDisplay : MonoBehaviour
    {
        public string[] m_Contents;

        private AddressController addrController;
        private LocalDisplayContent contentTask;

        void Start()
        {
            addrController = GetComponentInChildren<AddressController>();
            contentTask = GetComponentInChildren<LocalDisplayContent>();

            addrController.notifies += new NotifyDirChanged(OnRefreshItem);
            // The listing present at startup is shown without waiting for the first change
            // notification.
            OnRefreshItem(addrController.contents);
        }

        private void OnRefreshItem(string[] contents)
        {
            // Old items are unloaded before loading, so a change never mixes two listings.
            if(contentTask.count > 0)
            {
                contentTask.UnloadData();
            }

            // With null contents the list is only cleared and m_Contents keeps the previous
            // listing.
            if (contents != null)
            {
                m_Contents = (string[])contents.Clone();

                List<string> contextList = new List<string>(contents);
                if (contextList.Count > 0)
                {
                    contentTask.LoadData(contextList);
                }
            }
        }
    }
}
