/*
 * Builds the audio track list from tracksIndex on MoreSelectActions, whose keys name the buttons
 * and whose values are stream indexes, copied into parallel lists in the same order. Each button
 * gets a TrackCallback and a MultifunctionalButton, and the button matching the player's current
 * track is shown pressed. The list is built on enable, rebuilt on infoChangedHandler and removed
 * on disable.
 */
using UnityEngine;
using System.Collections.Generic;

using VrPlayer.PlayController;


namespace VrPlayer.UGUI
{
    /// <summary>
    /// 音轨管理
    /// </summary>
    public class TrackHandler : ContentItemHandler
    {

        public GameObject moreSetting;
        private MoreSelectActions moreHandlers;

        List<string> trackNames;
        List<int> streamIndexes;
        public TrackHandler() : base()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            moreHandlers = moreSetting.GetComponent<MoreSelectActions>();
        }

        private void RegisterTrack(GameObject target)
        {
            int Index = 0;
            string key = target.name;
            TrackCallback btnCB = null;
            int steamIndex = 0;
            MultifunctionalButton multButton = null;

            btnCB = target.GetComponent<TrackCallback>();
            if (btnCB == null)
            {
                btnCB = target.AddComponent<TrackCallback>();
            }
            btnCB.moreSetting = moreSetting;

            multButton = target.GetComponent<MultifunctionalButton>();
            if (multButton == null)
            {
                multButton = target.AddComponent<MultifunctionalButton>();
            }

            //set highlight
            steamIndex = PlayControl.instance.GetTrack();
            // Example: GetTrack returns 2 and 2 sits at position 0 of streamIndexes, so the button
            // named trackNames[0] is pressed; a -1 from FindIndex skips highlighting.
            Index = streamIndexes.FindIndex(subIndex => subIndex == steamIndex);
            if (Index >= 0 && Index < trackNames.Count)
            {
                if (trackNames[Index].Equals(key))
                {
                    multButton.SetPressedColor();
                }
            }
        }

        private void AddOptions()
        {
            int tracksCount = moreHandlers.tracksIndex.Count;
            if (tracksCount > 0)
            {
                //get keys values
                trackNames = new List<string>(moreHandlers.tracksIndex.Keys);
                streamIndexes = new List<int>(moreHandlers.tracksIndex.Values);

                //create objects on scrollview content
                this.AddItems(trackNames.ToArray(),true);

                //set buttons status for moreSetting
                moreHandlers.SetTrackHighlight(true);

            }

          

            // Registration runs outside the count check, over whatever items holds after the
            // build.
            foreach (GameObject item in this.items)
            {
                RegisterTrack(item);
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
            moreHandlers.infoChangedHandler += RefreshTracks;
        }

        protected void OnDisable()
        {
            this.RemoveAllItems();
            moreHandlers.infoChangedHandler -= RefreshTracks;
        }
    }
}
