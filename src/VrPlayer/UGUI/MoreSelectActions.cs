/*
 * Drives the player's More menu: the Tracks, Subts, SubtsCodec and Loop buttons each open their
 * own option list, and Setting opens the settings view. While the menu is enabled, a coroutine
 * waits for playback to start, reads the file's audio and subtitle streams into name-to-index
 * maps, and enables or disables the matching buttons. A programChanged event clears the maps and
 * repeats this. List items call back into TrackListCb, SubtsListCb, SubtsCodecListCb or
 * LoopListCb, which close the list and then either store the choice in play history or apply the
 * loop mode.
 */
namespace VrPlayer.UGUI
{   
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using VrPlayer.DatabaseHelper;
    using VrPlayer.Front;
    using VrPlayer.Library;
    using VrPlayer.PlayController;
    using VrPlayer.Views;


    public class MoreSelectActions : MonoBehaviour
    {
        public GameObject playerController;

        public GameObject tracksList;

        public GameObject subtsList;

        public GameObject LoopsList;

        public GameObject subtsCodecList;

        public ProgramInfoChanged infoChangedHandler;

        /// <summary>
        /// Maps each subtitle name shown in the list to its stream index, with the "Turn off" entry
        /// mapped to -1. It is filled by WaitForPlayerStart and cleared on disable and on program
        /// change.
        /// </summary>
        public Dictionary<string, int> subtsIndex = new Dictionary<string, int>();

        /// <summary>
        /// Maps each audio track name to its stream index. It is filled and cleared together with
        /// subtsIndex.
        /// </summary>
        public Dictionary<string, int> tracksIndex = new Dictionary<string, int>();

        /// <summary>
        /// currentSubt and currentTrack are set to the chosen name even when that name is missing
        /// from its index map.
        /// </summary>
        public string currentSubt;

        public string currentSubtCode;

        public string currentTrack;

        private const string settingStr = "Setting";

        private const string trackStr = "Tracks";

        private const string subtStr = "Subts";

        private const string subtCodecStr = "SubtsCodec";

        private const string loopStr = "Loop";

        private const string off = "Turn off";

        private TextColoredButton tracksBtn;

        private TextColoredButton subtsBtn;

        private TextColoredButton loopBtn;

        private TextColoredButton subtsCodecBtn;

        private UGUI_PlayerController playController;

        /// <summary>
        /// playerController must carry a UGUI_PlayerController, since OnEnable and OnDisable use it
        /// to subscribe to programChanged. The Setting button is hooked up but not kept.
        /// </summary>
        private void Awake()
        {
            playController = this.playerController.GetComponent<UGUI_PlayerController>();

            this.tracksBtn = FindButton(trackStr, OnTrackClick);
            this.subtsBtn = FindButton(subtStr, OnSubtClick);
            this.subtsCodecBtn = FindButton(subtCodecStr, OnSubtCodecClick);
            this.loopBtn = FindButton(loopStr, OnLoopClick);
            FindButton(settingStr, OnSettingClick);
        }

        /// <summary>
        /// Binds the callback to pointer release on the child at the given path. If the path does
        /// not exist, Find yields null and GetComponent throws.
        /// </summary>
        private TextColoredButton FindButton(string path, UnityAction<PointerEventData> callback)
        {
            TextColoredButton trigger = this.transform.Find(path).GetComponent<TextColoredButton>();
            trigger.SetTriggerAction(EventTriggerType.PointerUp, callback);           

            return trigger;
        }

        /// <summary>
        /// Polls every 50 ms until PlayControl reports STARTED and GetInfo succeeds, then does its
        /// work once and ends. Until playback starts it keeps polling, and only StopAllCoroutines
        /// ends it early.
        /// </summary>
        private IEnumerator WaitForPlayerStart()
        {
            bool ret = false;
            PlayerControllerStatus status = PlayerControllerStatus.STOPED;

            while (true)
            {  
                yield return new WaitForSeconds(0.05f);

                status = PlayControl.instance.GetCurrentStatus();
                if (status == PlayerControllerStatus.STARTED)
                {
                    FileInfo info;
                    ret = PlayControl.instance.GetInfo(out info);
                    if (ret)
                    {
                        bool invokeChange = false;
                        if (info.subtStreams != null && info.subtStreams.Count > 0)
                        {
                            // "Turn off" is added only when the file has subtitle streams, so an
                            // empty map means the file has no subtitles; two streams with distinct
                            // names give three entries. Add throws on a key already present, which
                            // is why both restart paths clear the map before the coroutine runs
                            // again.
                            subtsIndex.Add(off, -1);
                            PlayControl.instance.GetSubtsName(info.subtStreams, ref subtsIndex);
                        }

                        if (info.audioStreams != null && info.audioStreams.Count > 0)
                        {
                            PlayControl.instance.GetTracksName(info.audioStreams, ref tracksIndex);
                        }

                        // With no subtitles, both subtitle buttons are disabled and the list is
                        // hidden. OnDisable turns the buttons back on.
                        if (subtsIndex.Count == 0)
                        {
                            subtsBtn.Enabled(false);
                            subtsCodecBtn.Enabled(false);
                            subtsList.SetActive(false);
                            LogManager.Info("There are not subtilte");
                        }
                        else
                        {
                            subtsBtn.Enabled(true);
                            subtsCodecBtn.Enabled(true);
                            invokeChange = true;
                            foreach (string each in subtsIndex.Keys)
                            {
                                LogManager.Debug("--------- each subt = " + each);
                            }
                        }

                        if (tracksIndex.Count == 0)
                        {
                            LogManager.Info("There are not track");
                            this.tracksBtn.Enabled(false);
                            tracksList.SetActive(false);                           
                        }
                        else
                        {
                            this.tracksBtn.Enabled(true);
                            invokeChange = true;
                            foreach (string each in tracksIndex.Keys)
                            {
                                LogManager.Debug("--------- each track = " + each);
                            }
                        }

                        // Fires once per started file, and only when at least one of the two maps
                        // has entries.
                        if (invokeChange && this.infoChangedHandler != null)
                            this.infoChangedHandler.Invoke();
                        // Leaving the loop ends the coroutine. A later file needs
                        // ChangeProgramHandler to start a new one.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Both highlight setters do nothing if Awake has not found the button.
        /// </summary>
        public void SetTrackHighlight(bool set)
        {
            if (this.tracksBtn != null)
            {
                this.tracksBtn.Selected(set);
            }
            
        }

        public void SetSubtHightlight(bool set)
        {
            if (this.subtsBtn != null)
            {
                this.subtsBtn.Selected(set);
            }
        }

        #region Event call back

        /// <summary>
        /// Stops the running poll first, so two coroutines never fill the maps at once. It then
        /// clears the maps so the new file's names replace the old ones.
        /// </summary>
        private void ChangeProgramHandler()
        {
            this.StopAllCoroutines();
            this.subtsIndex.Clear();
            this.tracksIndex.Clear();
            StartCoroutine(WaitForPlayerStart());
        }

        /// <summary>
        /// Runs after Awake, so playController is already set. Pairing this subscription with the
        /// removal in OnDisable keeps the handler from being added twice across enable cycles.
        /// </summary>
        private void OnEnable()
        {          
            StartCoroutine(WaitForPlayerStart());
            playController.programChanged += ChangeProgramHandler;
        }

        /// <summary>
        /// Returns the menu to its default state (maps emptied, every button enabled, all four
        /// lists hidden, poll stopped), so the next OnEnable starts from scratch.
        /// </summary>
        private void OnDisable()
        {
            this.subtsIndex.Clear();
            this.tracksIndex.Clear();
            this.tracksBtn.Enabled(true);
            subtsBtn.Enabled(true);
            subtsCodecBtn.Enabled(true);
            loopBtn.Enabled(true);
            this.subtsList.SetActive(false);
            this.tracksList.SetActive(false);
            this.subtsCodecList.SetActive(false);
            this.LoopsList.SetActive(false);
            this.StopAllCoroutines();
            playController.programChanged -= ChangeProgramHandler;
        }

        private void OnSettingClick(PointerEventData data)
        {
            ViewRoot.instance.OnClickUi(new UGUI_SettingContext());
        }

        /// <summary>
        /// Each of the four panel handlers opens its own list and hides the others, deselecting
        /// their buttons. The track and subtitle lists are only opened or touched when their map
        /// has entries. The codec and loop lists open unconditionally.
        /// </summary>
        private void OnTrackClick(PointerEventData data)
        {
            if (this.tracksIndex.Count > 0)
            {
                this.tracksBtn.Selected(true);
                this.tracksList.SetActive(true);
            }

            if (this.subtsIndex.Count > 0)
            {
                this.subtsList.SetActive(false);
                this.subtsBtn.Selected(false);
            }
            
            subtsCodecList.SetActive(false);
            this.LoopsList.SetActive(false);
            this.loopBtn.Selected(false);
        }

        private void OnSubtClick(PointerEventData data)
        {
            if (this.subtsIndex.Count > 0)
            {
                this.subtsBtn.Selected(true);
                this.subtsList.SetActive(true);
            }

            if (this.tracksIndex.Count > 0)
            {
                this.tracksList.SetActive(false);
                this.tracksBtn.Selected(false);
            }
            
            subtsCodecList.SetActive(false);
            this.LoopsList.SetActive(false);
            this.loopBtn.Selected(false);
        }

        private void OnSubtCodecClick(PointerEventData data)
        {
            subtsCodecList.SetActive(true);
            if (this.tracksIndex.Count > 0)
            {
                this.tracksBtn.Selected(false);
                this.tracksList.SetActive(false);
            }

            if (this.subtsIndex.Count > 0)
            {
                this.subtsList.SetActive(false);
                this.subtsBtn.Selected(false);
            }
           
            this.LoopsList.SetActive(false);
            this.loopBtn.Selected(false);
        }

        private void OnLoopClick(PointerEventData data)
        {
            this.LoopsList.SetActive(true);
            this.loopBtn.Selected(true);

            if (this.tracksIndex.Count > 0)
            {
                this.tracksBtn.Selected(false);
                this.tracksList.SetActive(false);
            }

            if (this.subtsIndex.Count > 0)
            {
                this.subtsList.SetActive(false);
                this.subtsBtn.Selected(false);
            }
            
            subtsCodecList.SetActive(false);
        }

        #endregion Event call back

        /// <summary>
        /// Closes the track list and writes the chosen track's stream index into play history for
        /// the current source. A name missing from tracksIndex, or an empty source, leaves the
        /// history unchanged.
        /// </summary>
        public void TrackListCb(string track)
        {
            tracksBtn.Selected(false);
            tracksList.SetActive(false);
            this.currentTrack = track;

            int index = -1;
            if (tracksIndex.TryGetValue(track, out index))
            {
                string source = PlayControl.instance.GetSource();
                if (!string.IsNullOrEmpty(source))
                {
                    DatabaseHelper.PlayHistory_UpdateRecordByTrack(source, index);
                }
            }
        }

        public void SubtsListCb(string subt)
        {
            subtsBtn.Selected(false);
            subtsList.SetActive(false);
            this.currentSubt = subt;

            int index = -1;
            // Choosing "Turn off" stores index -1 in play history.
            if (subtsIndex.TryGetValue(subt, out index))
            {
                string source = PlayControl.instance.GetSource();
                if (!string.IsNullOrEmpty(source))
                {
                    DatabaseHelper.PlayHistory_UpdateRecordBySubtitle(source, index);
                }
            }
        }

        /// <summary>
        /// The codec name is stored as given. Nothing is written when GetSource returns null or
        /// empty.
        /// </summary>
        public void SubtsCodecListCb(string code)
        {
            string source = PlayControl.instance.GetSource();
            subtsCodecBtn.Selected(false);
            subtsCodecList.SetActive(false);
            this.currentSubtCode = code;
            if (!string.IsNullOrEmpty(source))
            {
                DatabaseHelper.PlayHistory_UpdateRecordBySubtCode(source, code);
            }           
        }

        /// <summary>
        /// Maps the clicked item's name to a loop mode by comparing it with the current language's
        /// strings. Any name other than single or order, including none, gives None. Unlike the
        /// other list callbacks, this one applies the choice directly to PlayControl and writes
        /// nothing to play history.
        /// </summary>
        public void LoopListCb(string code)
        {
            PlayController_Loop loopModel = PlayController_Loop.None;
            if (MenuOptionString.m_CurrentLanguage.single.Equals(code))
            {
                loopModel = PlayController_Loop.Single;
            }
            else if (MenuOptionString.m_CurrentLanguage.order.Equals(code))
            {
                loopModel = PlayController_Loop.Order;
            }
            
            loopBtn.Selected(false);
            LoopsList.SetActive(false);
            PlayControl.instance.SetLoopMode(loopModel);
        }
    }
}
