/*
 * Builds the subtitle list from the subtsIndex map on MoreSelectActions. Its keys become button
 * names and its values are stream indexes, copied into two parallel lists in the same enumeration
 * order. Each created button gets a SubtitleCallback pointed at moreSetting and a
 * MultifunctionalButton, and the button whose name matches the player's current subtitle index is
 * shown pressed. The list is built on enable, rebuilt whenever infoChangedHandler fires and
 * removed on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{
    public class SubtilteHandler : ContentItemHandler
    {
        public GameObject moreSetting;
        private MoreSelectActions moreHandlers;

        private List<string> subtKeys;
        private List<int> steamIndexes;
        public SubtilteHandler() : base()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            moreHandlers = moreSetting.GetComponent<MoreSelectActions>();
        }

        private void RegisterCallback(GameObject target)
        {
            string key = target.name;
            MultifunctionalButton multButton = null;
            SubtitleCallback subtCB = null;

            int subtIndex = 0;
            int Index = 0;

            subtCB = target.GetComponent<SubtitleCallback>();
            if (subtCB == null)
            {
                subtCB = target.AddComponent<SubtitleCallback>();
            }
            subtCB.moreSetting = moreSetting;

            multButton = target.GetComponent<MultifunctionalButton>();
            if (multButton == null)
            {
                multButton = target.AddComponent<MultifunctionalButton>();
            }
            //set highlight
            subtIndex = PlayControl.instance.GetSubtIndex();
            // Finds where the current stream index sits in steamIndexes and compares the key at
            // the same position: if index 3 sits at position 1, the button named subtKeys[1] is
            // pressed. FindIndex returns -1 when the index is absent, so no button is pressed.
            Index = steamIndexes.FindIndex(each => each == subtIndex);

            if (Index >= 0 && Index < subtKeys.Count)
            {
                if (subtKeys[Index].Equals(key))
                {
                   
                    multButton.SetPressedColor();
                }
            }

          
        }

        private void AddOptions()
        {
            int subtsCount = moreHandlers.subtsIndex.Count;
            // With an empty map no buttons are created, and subtKeys and steamIndexes keep their
            // previous contents.
            if (subtsCount > 0)
            {
                //get keys values
                subtKeys = new List<string>(moreHandlers.subtsIndex.Keys);
                steamIndexes = new List<int>(moreHandlers.subtsIndex.Values);

                //create objects on scrollview content
                this.AddItems(subtKeys.ToArray(),true);
                foreach(GameObject item in this.items)
                {
                    RegisterCallback(item);
                }

                //set buttons status for moreSetting
                moreHandlers.SetSubtHightlight(true);

            }

        }

        private void RefreshTracks()
        {
            this.RemoveAllItems();
            AddOptions();
        }

        protected void OnEnable()
        {
            AddOptions();
            // Removed again in OnDisable, so a hidden list is not rebuilt.
            moreHandlers.infoChangedHandler += RefreshTracks;
        }

        protected void OnDisable()
        {
            this.RemoveAllItems();
            moreHandlers.infoChangedHandler -= RefreshTracks;
        }
    }
}
