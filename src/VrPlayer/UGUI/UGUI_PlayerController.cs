/*
 * Drives the in-headset control panel of a video player: it wires named child buttons to playback,
 * screen-shape and 3D-layout actions, keeps the progress bar and time labels in step with
 * playback, and saves per-file play history through DatabaseHelper. Player_Stop and Player_Start
 * bracket each file: stop writes the position and modes into the file's history record, and start
 * reads that record back to restore position, screen mode and 3D mode before handing the source to
 * PlayControl. While enabled, PlayerProcess runs every 0.1 seconds to hide the panel after an idle
 * timeout, update the download fill and apply seeks chosen by click, drag or touchpad through the
 * currentPlayStatus state. Awake registers buttons and headset mount events, Start looks up the
 * second-level panels and slider, and PlayEnding picks the next step from the loop mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.PlayController;
using VrPlayer.Library;
using VrPlayer.Output;
using VrPlayer.Views;
using VrPlayer.DatabaseHelper;

namespace VrPlayer.UGUI
{
    using logger = VrPlayer.Library.LogManager;
    /// <summary>
    /// Extends ControllerPlayProgress; the touchpad press overrides and the touchpadLeftPressed and
    /// touchpadRightPressed flags read in PlayerProcess connect this class to its base.
    /// </summary>
    public class UGUI_PlayerController : ControllerPlayProgress
    {
        [Header("Main Menu UI")]
        public GameObject playMenuObject;

        [Header("Play panel Menu UI")]
        public GameObject playPanelObject;

        [Header("Play control panel display during")]
        public float WaitDisappearDuring = 5000; //ms

        /// <summary>
        /// Static, so every instance shares one context; SetPlayContext must run before any play,
        /// stop, mode or progress call, since they all read playContext.current or its file status.
        /// </summary>
        public static PlayContext playContext;

        /// <summary>
        /// Raised after Prev or Next moves to another file, and only if a listener object is
        /// assigned.
        /// </summary>
        public PanelEvent programChanged;

        #region UI Name define
        /// <summary>
        /// RegisterButtonsEvent matches these exactly against Button.name, so a button renamed in
        /// the scene keeps working visually but loses its handler.
        /// </summary>
        private const string prevStr = "Prev";
        private const string playPauseStr = "PlayPause";
        private const string lightStr = "Light";
        private const string stopStr = "Stop";
        private const string nextStr = "Next";
        private const string dragStr = "Drag";
        private const string volumeStr = "Volume";
        private const string screenStr = "Screen";
        private const string video3DModeStr = "Video3DMode";
        private const string moreStr = "More";

        private const string planeStr = "Plane";
        private const string camberStr = "Camber";
        private const string sphereStr = "Sphere";
        private const string hemisphereStr = "Hemisphere";
        private const string cinemaStr = "Cinema";

        private const string topBottomStr = "TopBottom";
        private const string leftRightStr = "LeftRight";
        private const string noneStr = "None";

        /// <summary>
        /// Paths are relative to this transform; Transform.Find follows each "/" one level down the
        /// hierarchy.
        /// </summary>
        private const string mainControllerStr = "UGUI_MainController";
        private const string progressStartStr = mainControllerStr + "/Progress/StartText";
        private const string progressStr = mainControllerStr + "/Progress/ProgressBar";
        private const string progressEndStr = mainControllerStr + "/Progress/EndText";

        /// <summary>
        /// Resolved below the progress slider's own transform in RegisterSliderHandler, not below
        /// this controller.
        /// </summary>
        private const string downloadName = "Background/Download";

        #endregion

        #region PanelName
        
        /// <summary>
        /// Found once in InitSecondLevelUi; the Button_* toggles keep at most one of these four
        /// panels open at a time.
        /// </summary>
        private const string volumeBarStr = "SecondLevel/VolumeBar";
        private const string screenSelectStr = "SecondLevel/ScreenSelect";
        private const string modeSelectStr = "SecondLevel/3DSelect";
        private const string moreSelectStr = "SecondLevel/Panel_MoreSelect";
        private const string screenName = "MainScreen";
        #endregion

        #region Panel
        private GameObject SliderVolumeObject;
        private GameObject screenSelectObject;
        private GameObject modeSelectObject;
        private GameObject moreSelectObject;
        #endregion

        #region Progress UI parameters
        private Text startTimeText;
        private Text endTimeText;
        private ProcessSlider playSlider;
		#endregion
        /// <summary>
        /// Normal tracks playback, UiClicked holds one pending seek from a click, UiDragging
        /// follows the handle until release and then seeks, and TouchPressed shows the slider's
        /// time while a touchpad side is held.
        /// </summary>
        private enum ProgressControl { Normal, UiClicked, UiDragging, TouchPressed }

        /// <summary>
        /// Only PlayerProcess returns this to Normal, after it has applied or dropped the pending
        /// action.
        /// </summary>
        private ProgressControl currentPlayStatus = ProgressControl.Normal;

        /// <summary>
        /// Set on handle press and cleared on release; while true, UiDragging only updates the
        /// label, and the first tick after release performs the seek.
        /// </summary>
        private bool sliderHandlerPressed = false;
        /// <summary>
        /// Player_Start stores its isInternet argument here, and Prev, Next and replay pass this
        /// value back in, so it carries over from file to file.
        /// </summary>
        public bool m_IsInternet = false;

        /// <summary>
        /// Seconds between PlayerProcess calls, passed to InvokeRepeating in OnEnable.
        /// </summary>
        private const float interval = 0.1f; //seconds

        /// <summary>
        /// Millisecond timestamp the idle timeout counts from; reset in OnEnable and on every tick
        /// that hovers the play panel.
        /// </summary>
        private float beginDisplay = 0;

        private Button[] panel_Buttons;
        /// <summary>
        /// Slider value, from 0 to 1, captured at click time; PlayerProcess scales it by the file
        /// duration on the next tick.
        /// </summary>
        private float clickPercent;

        #region Custom UI
        private PlayerCustomDropdown _screenModeHandler;
        /// <summary>
        /// Looked up once under UGUI_MainController/Screen and cached; later reads reuse the cached
        /// component.
        /// </summary>
        private PlayerCustomDropdown screenModeHandler
        {
            get
            {
                if (_screenModeHandler == null)
                {
                    string path = string.Format("{0}/{1}", mainControllerStr, screenStr);
                    _screenModeHandler = GetObjectbyName(path).GetComponent<PlayerCustomDropdown>();
                }
                return _screenModeHandler;
            }
        }
        private PlayerCustomDropdown _videoModeHandler;
        /// <summary>
        /// Same lazy lookup as screenModeHandler, under UGUI_MainController/Video3DMode.
        /// </summary>
        private PlayerCustomDropdown videoModeHandler
        {
            get
            {
                if (_videoModeHandler == null)
                {
                    string path = string.Format("{0}/{1}", mainControllerStr, video3DModeStr);
                    _videoModeHandler = GetObjectbyName(path).GetComponent<PlayerCustomDropdown>();
                }
                return _videoModeHandler;
            }
        }
        #endregion

        /// <summary>
        /// Each read asks PlayControl afresh, so it reflects the player's state at that moment
        /// rather than any value cached here.
        /// </summary>
        private PlayerControllerStatus m_PlayStatus
        {
            get {
                return PlayControl.instance.GetCurrentStatus();
            }
        }

        private VolumeController _volumeSlider;
        /// <summary>
        /// Searches inactive children too (the true argument), so the controller is found even
        /// while the volume panel is hidden; cached after the first hit.
        /// </summary>
        private VolumeController volumeSlider
        {
            get
            {
                if (_volumeSlider == null)
                {
                    _volumeSlider = GetComponentInChildren<VolumeController>(true);
                }
                return _volumeSlider;
            }
        }

        /// <summary>
        /// Called from Awake; collects every child Button, inactive ones included, and attaches a
        /// handler by exact name, ignoring unknown names. Each call adds listeners again, so
        /// calling it twice makes every click run its handler twice.
        /// </summary>
        public void RegisterButtonsEvent()
        {
            // Register Button events 
            panel_Buttons = GetComponentsInChildren<Button>(true);
            foreach (var button in panel_Buttons)
            {
                if (button.name.Equals(prevStr))
                {
                    button.onClick.AddListener(Button_Prev);
                }
                else if (button.name.Equals(playPauseStr))
                {
                    button.onClick.AddListener(Button_PlayOrPause);
                }
                else if (button.name.Equals(stopStr))
                {
                    button.onClick.AddListener(Button_Stop);
                }
                else if (button.name.Equals(nextStr))
                {
                    button.onClick.AddListener(Button_Next);
                }
                else if (button.name.Equals(dragStr))
                {
                    button.onClick.AddListener(Button_Drag);
                }
                else if (button.name.Equals(volumeStr))
                {
                    // The Volume button receives no listener and is made non-interactable, so the
                    // volume panel cannot be opened from it.
                    button.interactable = false;  //Disable button
                }
                else if (button.name.Equals(screenStr))
                {
                    button.onClick.AddListener(Button_ScreenSelect);
                }
                else if (button.name.Equals(video3DModeStr))
                {
                    button.onClick.AddListener(Button_ModeSelect);
                }
                else if (button.name.Equals(moreStr))
                {
                    button.onClick.AddListener(Button_MoreSelect);
                }
                else if (button.name.Equals(planeStr))
                {
                    button.onClick.AddListener(PlaneAction);
                }
                else if (button.name.Equals(camberStr))
                {
                    button.onClick.AddListener(CamberAction);
                }
                else if (button.name.Equals(sphereStr))
                {
                    button.onClick.AddListener(SphereAction);
                }
                else if (button.name.Equals(hemisphereStr))
                {
                    button.onClick.AddListener(HemisphereAction);
                }
                else if (button.name.Equals(cinemaStr))
                {
                    button.onClick.AddListener(CinemaAction);
                }
                else if (button.name.Equals(topBottomStr))
                {
                    button.onClick.AddListener(TopBottomAction);
                }
                else if (button.name.Equals(leftRightStr))
                {
                    button.onClick.AddListener(LeftRightAction);
                }
                else if (button.name.Equals(noneStr))
                {
                    button.onClick.AddListener(NoneAction);
                }
            }
        }
        #region Main Panel Button Action
        /// <summary>
        /// Acts as a toggle on the player's current status: started pauses, paused resumes, stopped
        /// restarts the current file; any other status does nothing, and the icon is left as is.
        /// </summary>
        private void Button_PlayOrPause()
        {
            logger.Debug("PlayOrPause Button Clicked");
            if (m_PlayStatus == PlayerControllerStatus.STARTED)
            {
                PlayControl.instance.Pause();
            }
            else if (m_PlayStatus == PlayerControllerStatus.PAUSED)
            {
                PlayControl.instance.Resume();
            }
            else if (m_PlayStatus == PlayerControllerStatus.STOPED)
            {
                // When the flag comes back false, Player_Start gets online true and calls
                // StartPlayOnline; when true, it plays locally from the saved position.
                bool isDownload = false;
                playContext.GetFileStatus(out isDownload);
                Player_Start(!isDownload, m_IsInternet);
            }
        }
        /// <summary>
        /// Unlike the toggle, this always switches the icon to Pause afterwards, even if the status
        /// was neither paused nor stopped; VrFocusAcquired uses it to resume.
        /// </summary>
        public void Button_Play()
        {
            logger.Debug("Play Button Clicked");

            if (m_PlayStatus == PlayerControllerStatus.PAUSED)
            {
                PlayControl.instance.Resume();
            }
            else if (m_PlayStatus == PlayerControllerStatus.STOPED)
            {
                bool isDownload = false;
                playContext.GetFileStatus(out isDownload);
                Player_Start(!isDownload, m_IsInternet);
            }
            UpdateStartOrPauseIcon(false);
        }
        /// <summary>
        /// Pauses only a started player but always switches the icon to Play; VrFocusLost uses it.
        /// </summary>
        public void Button_Pause()
        {
            logger.Debug("Pause Button Clicked");
            if (m_PlayStatus == PlayerControllerStatus.STARTED)
            {
                PlayControl.instance.Pause();
            }
            UpdateStartOrPauseIcon(true);
        }
        /// <summary>
        /// Requires InitSecondLevelUi to have run, because the four panel fields are assigned
        /// there.
        /// </summary>
        private void DisablePanels()
        {
            modeSelectObject.SetActive(false);
            screenSelectObject.SetActive(false);
            moreSelectObject.SetActive(false);
            SliderVolumeObject.SetActive(false);
        }
        /// <summary>
        /// Passing false brings the Off object to the front, so with the light on the panel shows
        /// the icon for turning it off; any open second-level panel is closed.
        /// </summary>
        public void Button_LightOn()
        {
            BackgroundSwitch.SetLightSystemStatus(true);
            UpdateLightOnOrOffIcon(false);
            DisablePanels();
        }
        public void Button_LightOff()
        {
            BackgroundSwitch.SetLightSystemStatus(false);
            UpdateLightOnOrOffIcon(true);
            DisablePanels();
        }
        /// <summary>
        /// Passing true makes Player_Stop store position 0 for this file, so the next start of it
        /// begins from the start instead of where it was stopped.
        /// </summary>
        private void Button_Stop()
        {
            logger.Debug("Stop Button Clicked");
            Player_Stop(true);
            UpdateStartOrPauseIcon(true);
        }
        /// <summary>
        /// Passing false saves the current position of the file being left; Player_Start then plays
        /// whatever playContext.current holds after Prev, with the download flag Prev returned.
        /// </summary>
        private void Button_Prev()
        {
            logger.Debug("--------- Button prev onClick ");
            Player_Stop(false);
            string url = string.Empty;
            bool isDownload = false;
            playContext.Prev(out url, out isDownload);
            Player_Start(!isDownload, m_IsInternet);
            if (programChanged != null)
            {
                programChanged.Invoke();
            }
        }
        private void Button_Next()
        {
            logger.Debug("--------- Button next onClick ");
            LoopOrder_Next(false);
        }
        /// <summary>
        /// Shared by the Next button (isCycle false) and end-of-file ordering from PlayEnding
        /// (isCycle true). In the cycle case the finished file is stored at position 0, and when
        /// loop mode is Order the next file is started with isCycle true, which skips restoring its
        /// saved position. For example, a next file last stopped at 00:10 starts at 0 ms when
        /// reached by looping, but at 00:10 when reached by the button.
        /// </summary>
        private void LoopOrder_Next(bool isCycle)
        {
            string url = string.Empty;
            bool isDownload = false;
            PlayController_Loop loopMode = PlayController_Loop.None;
            
            logger.Debug("--------- Button next onClick ");
            Player_Stop(isCycle);

            playContext.Next(out url, out isDownload);

            if (isCycle)
            {
                loopMode = PlayControl.instance.GetLoopMode();
                Player_Start(!isDownload, m_IsInternet, loopMode == PlayController_Loop.Order);
            }
            else
            {
                Player_Start(!isDownload, m_IsInternet);
            }
            
            if (programChanged != null)
            {
                programChanged.Invoke();
            }
        }
        /// <summary>
        /// Hands a screen-drag context to ViewRoot, which takes over the click handling.
        /// </summary>
        private void Button_Drag()
        {
            ViewRoot.instance.OnClickUi(new UGUI_ScreenDragContext());
        }
        /// <summary>
        /// Each of these toggles its own panel and closes the other three, so after any of them at
        /// most one second-level panel is visible.
        /// </summary>
        private void Button_Volume()
        {
            SliderVolumeObject.SetActive(!SliderVolumeObject.activeSelf);
            screenSelectObject.SetActive(false);
            modeSelectObject.SetActive(false);
            moreSelectObject.SetActive(false);
        }
        private void Button_ScreenSelect()
        {
            screenSelectObject.SetActive(!screenSelectObject.activeSelf);
            modeSelectObject.SetActive(false);
            moreSelectObject.SetActive(false);
            SliderVolumeObject.SetActive(false);
        }
        private void Button_ModeSelect()
        {
            modeSelectObject.SetActive(!modeSelectObject.activeSelf);
            screenSelectObject.SetActive(false);
            moreSelectObject.SetActive(false);
            SliderVolumeObject.SetActive(false);
        }
        private void Button_MoreSelect()
        {
            moreSelectObject.SetActive(!moreSelectObject.activeSelf);
            modeSelectObject.SetActive(false);
            screenSelectObject.SetActive(false);
            SliderVolumeObject.SetActive(false);
        }
        #endregion
        #region Progress Bar Action
        /// <summary>
        /// Entering UiDragging stops PlayerProcess from writing playback progress into the slider
        /// while the user holds the handle.
        /// </summary>
        private void Slider_DragDown(PointerEventData eventData)
        {
            sliderHandlerPressed = true;
            
            logger.Debug("------ Slider_DragDown  sliderHandlerPressed =" + sliderHandlerPressed);
            currentPlayStatus = ProgressControl.UiDragging;
        }
        /// <summary>
        /// Leaves currentPlayStatus at UiDragging on purpose; the next tick sees the flag cleared,
        /// seeks to the slider value and returns to Normal.
        /// </summary>
        private void Slider_DragUp(PointerEventData eventData)
        {
            sliderHandlerPressed = false;
            logger.Debug("------ Slider_DragUp  sliderHandlerPressed =" + sliderHandlerPressed);
        }

        /// <summary>
        /// Only records the target; the seek happens on the next PlayerProcess tick, where the
        /// UiClicked case converts clickPercent to milliseconds.
        /// </summary>
        private void Slider_Click(BaseEventData eventData)
        {
            logger.Debug("------ Slider_Click ");
            clickPercent = playSlider.value;
            currentPlayStatus = ProgressControl.UiClicked;
        }

        #endregion
        #region Screen Action
        /// <summary>
        /// Each screen action follows the same order: set the field, apply it to the player,
        /// persist it in the current file's history record, then update the dropdown label, so all
        /// four agree on one value.
        /// </summary>
        private void PlaneAction()
        {
            currentScreenType = ScreenMode.PLANE;
            PlayControl.instance.SetScreenMode(currentScreenType);
            DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByScreen(playContext.current, currentScreenType);
            screenModeHandler.SetScreen(currentScreenType);
        }
        private void CamberAction()
        {
            currentScreenType = ScreenMode.CYLINDER;
            PlayControl.instance.SetScreenMode(currentScreenType);
            DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByScreen(playContext.current, currentScreenType);
            screenModeHandler.SetScreen(currentScreenType);
        }
        private void SphereAction()
        {
            currentScreenType = ScreenMode.SPHERE_360;
            PlayControl.instance.SetScreenMode(currentScreenType);
            DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByScreen(playContext.current, currentScreenType);
            screenModeHandler.SetScreen(currentScreenType);
        }
        private void HemisphereAction()
        {
            currentScreenType = ScreenMode.SPHERE_180;
            PlayControl.instance.SetScreenMode(currentScreenType);
            DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByScreen(playContext.current, currentScreenType);
            screenModeHandler.SetScreen(currentScreenType);
        }
        private void CinemaAction()
        {
            currentScreenType = ScreenMode.CINEMA;
            PlayControl.instance.SetScreenMode(currentScreenType);
            DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByScreen(playContext.current, currentScreenType);
            screenModeHandler.SetScreen(currentScreenType);
        }
        /// <summary>
        /// Binds the same screen handlers to buttons found under screenSelectObject, so it needs
        /// InitSecondLevelUi to have assigned that panel first.
        /// </summary>
        public void ScreenActions()
        {
            UGUI_System.SetButtonListener(screenSelectObject, planeStr, PlaneAction);
            UGUI_System.SetButtonListener(screenSelectObject, camberStr, CamberAction);
            UGUI_System.SetButtonListener(screenSelectObject, sphereStr, SphereAction);
            UGUI_System.SetButtonListener(screenSelectObject, hemisphereStr, HemisphereAction);
            UGUI_System.SetButtonListener(screenSelectObject, cinemaStr, CinemaAction);

        }
        #endregion

        #region Video Solid Mode Action
        /// <summary>
        /// The 3D-layout actions mirror the screen actions: apply, persist under the current file
        /// name, then refresh the dropdown label.
        /// </summary>
        private void TopBottomAction()
        {
            currentVideotype = Video3DMode.TOP_BOTTOM;
            PlayControl.instance.Set3DMode(currentVideotype);
            DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByVideo(playContext.current, currentVideotype);
            videoModeHandler.SetVideoMode(currentVideotype);

        }
        private void LeftRightAction()
        {
            currentVideotype = Video3DMode.LEFT_RIGHT;
            PlayControl.instance.Set3DMode(currentVideotype);
            DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByVideo(playContext.current, currentVideotype);
            videoModeHandler.SetVideoMode(currentVideotype);
        }
        private void NoneAction()
        {
            currentVideotype = Video3DMode.NONE;
            PlayControl.instance.Set3DMode(currentVideotype);
            DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByVideo(playContext.current, currentVideotype);
            videoModeHandler.SetVideoMode(currentVideotype);
        }

        /// <summary>
        /// Both fields are overwritten by Player_Start from the history record of the file being
        /// started.
        /// </summary>
        public Video3DMode currentVideotype = Video3DMode.NONE;
        public ScreenMode currentScreenType = ScreenMode.PLANE;

        /// <summary>
        /// Needs modeSelectObject, so it must run after InitSecondLevelUi.
        /// </summary>
        public void SolidModeActions()
        {
            UGUI_System.SetButtonListener(modeSelectObject, topBottomStr, TopBottomAction);
            UGUI_System.SetButtonListener(modeSelectObject, leftRightStr, LeftRightAction);
            UGUI_System.SetButtonListener(modeSelectObject, noneStr, NoneAction);
        }
        #endregion



        /// <summary>
        /// Restarts playback of playContext.current using its history record. With an empty current
        /// name nothing is played, but isInternet is still stored. The online flag selects online
        /// playback; isCycle skips restoring the saved stop position.
        /// </summary>
        public void Player_Start(bool online= false, bool isInternet = false, bool isCycle = false)
        {
            PlayHistoryRecord playRecord;
            int position = 0;
            string url = playContext.current;
            string time=string.Empty;
            bool isNew = false;
            ProgramSettingRecord setting=null;

            if (!string.IsNullOrEmpty(url))
            {
                // Stops any playing source before the new file's settings and source are applied.
                PlayControl.instance.StopPlay();

                // panelScreenMode remembers the last flat screen mode; the two sphere modes never
                // overwrite it. A file with no history therefore opens in the last flat mode, e.g.
                // Cinema, even right after a file watched in 360 sphere mode.
                if (currentScreenType == ScreenMode.CINEMA || currentScreenType == ScreenMode.CYLINDER 
                    || currentScreenType == ScreenMode.PLANE)// panel windows: cinema, cylinder, plane
                {
                    panelScreenMode = currentScreenType;
                }
                
                // isNew is set by the call when no record existed; only then are default modes
                // written into the new record.
                playRecord = DatabaseHelper.DatabaseHelper.PlayHistory_GetOrCreateRecordByFileName(url, ref isNew);
                if (isNew)
                {
                    playRecord.ProgramType = (uint)Video3DMode.NONE;
                    playRecord.PlayScreen = (uint)panelScreenMode;
                }
                // With isCycle false the saved stop string is converted to milliseconds and passed
                // to StartPlay; with true, position stays 0.
                if (!isCycle)
                {
                    position = VrPlayer.Library.Library.TimeConvertMs(playRecord.StopPostion);
                }
                
                time = Library.Library.System_GetCurrentTime();
                // Stored as 1 for online starts and 0 otherwise, together with the current time as
                // the last-played time.
                playRecord.Downloading = (uint)(online ? 1 : 0);
                playRecord.PlayTime = time;

                DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByParams(url, playRecord);
                
                // When a program-settings record comes back, it configures the player here and its
                // brightness, saturation and contrast are applied after the modes below.
                setting = DatabaseHelper.DatabaseHelper.ProgSetting_GetOrCreatRecordByFileName(url);

                if(setting != null)
                {
                    PlayControl.instance.SetPlayerByProgSet(setting);
                }
                // The stored uint values are cast back to the enums; for a new record these are
                // NONE and panelScreenMode.
                currentVideotype = (Video3DMode)playRecord.ProgramType;
                currentScreenType = (ScreenMode)playRecord.PlayScreen;

                PlayControl.instance.SetSource(url);

                PlayControl.instance.SetScreenMode(currentScreenType);
                PlayControl.instance.Set3DMode(currentVideotype);
                if (setting != null)
                {
                    PlayControl.instance.SetBrightness(setting.Brightness);
                    PlayControl.instance.SetSaturation(setting.Tinge);
                    PlayControl.instance.SetContrast(setting.Contrast);
                }
                logger.Debug(" Video3DMode = " + currentVideotype + " ScreenMode = " + currentScreenType);

                // Clearing the duration makes PlayerProcess fetch it again for the new file and
                // show zero times until GetInfo succeeds.
                m_FileTimeInMs = 0;

                // Only local playback receives the restored position; online playback starts
                // without it. PlayEnding is given as the end-of-file callback in both cases.
                if (online)
                {
                    PlayControl.instance.StartPlayOnline(PlayEnding);
                }
                else
                {
                    PlayControl.instance.StartPlay(position, PlayEnding);
                }
                UpdateStartOrPauseIcon(false);
                videoModeHandler.SetVideoMode(currentVideotype);
                screenModeHandler.SetScreen(currentScreenType);
            }

            m_IsInternet = isInternet;
        }

        /// <summary>
        /// Saves the current file's state and stops the player; does nothing with an empty current
        /// name. resume true stores position 0, false stores the player's current time. The modes
        /// are read back from PlayControl rather than from this class's fields, so the record holds
        /// what the player actually used. An existing record is updated, never created.
        /// </summary>
        public void Player_Stop(bool resume)
        {
            string url = playContext.current;
            int position = 0;
            string time = string.Empty;

            if (!string.IsNullOrEmpty(url))
            {
                if (!resume)
                {
                    position = PlayControl.instance.GetCurrentTimeInMs();
                }
                // The position is stored as a time string, which Player_Start turns back into
                // milliseconds with TimeConvertMs.
                time = Library.Library.Lib_Time2Str(position);
                PlayHistoryRecord dbRecord = DatabaseHelper.DatabaseHelper.PlayHistory_GetRecordByName(url);
                if (dbRecord != null)
                {
                    dbRecord.PlayTime = Library.Library.System_GetCurrentTime();
                    dbRecord.StopPostion = time;
                    dbRecord.ProgramType = (uint)PlayControl.instance.Get3DMode();
                    dbRecord.PlayScreen = (uint)PlayControl.instance.GetCurrentScreenMode();
                     
                    DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByParams(url, dbRecord);
                }
                PlayControl.instance.StopPlay();
            }
        }
        
        public void SetPlayContext(PlayContext playParams)
        {
            // Replaces the shared static context with a new PlayContext built from the given
            // current name and play list.
            playContext = new PlayContext(playParams.current, playParams.playList);
            logger.Debug("---------- playContext current = " + playContext.current + " playParams current = " + playParams.current);
        }

        /// <summary>
        /// function to find object by name
        /// </summary>
        /// <param name="name">object name</param>
        /// <returns></returns>
        private Transform GetTransformbyName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                VrPlayer.Library.LogManager.Error("Input name error ");
                return null;
            }

            // Transform.Find searches only below this transform and accepts slash-separated paths.
            Transform button =  transform.Find(name);

            if (button == null)
            {
                VrPlayer.Library.LogManager.Error("Couldn't find the object name " + name);
                return null;
            }

            return button;
        }

        /// <summary>
        /// Returns null and logs when the path is empty or not found; the miss is logged here as
        /// well as in GetTransformbyName.
        /// </summary>
        private GameObject GetObjectbyName(string name)
        {
            Transform trans = GetTransformbyName(name);
            if (trans != null)
            {
                return trans.gameObject;
            }
            VrPlayer.Library.LogManager.Error("Couldn't find the object name " + name);
            return null;
        }

        /// <summary>
        /// Geg Text component by object name 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private Text GetTextbyName(string name)
        {
            Transform progress = GetTransformbyName(name);

            if (progress != null)
            {
                return progress.GetComponent<Text>();
            }

            return null;
        }

        /// <summary>
        /// Init second level ui
        /// </summary>
        private void InitSecondLevelUi()
        {

            // Second level UI 
            SliderVolumeObject = GetObjectbyName(volumeBarStr);
            screenSelectObject = GetObjectbyName(screenSelectStr);
            modeSelectObject = GetObjectbyName(modeSelectStr);
            moreSelectObject = GetObjectbyName(moreSelectStr);
            startTimeText = GetTextbyName(progressStartStr);
            endTimeText = GetTextbyName(progressEndStr);

        }

        /// <summary>
        /// true brings the Play object in front, false brings the Pause object in front.
        /// </summary>
        void UpdateStartOrPauseIcon(bool start)
        {
            string onString = "UGUI_MainController/PlayPause/Play";
            string offString = "UGUI_MainController/PlayPause/Pause";

            UpdateOnOrOffIcon(start, onString, offString);
        }

        void UpdateLightOnOrOffIcon(bool start)
        {
            string onString = "UGUI_MainController/Light/On";
            string offString = "UGUI_MainController/Light/Off";

            UpdateOnOrOffIcon(start, onString, offString);
        }

        /// <summary>
        /// Swaps draw order instead of toggling visibility: the wanted object takes the higher of
        /// the two sibling indices, and UGUI draws later siblings over earlier ones. Example: on at
        /// index 2 and off at 3 with start true moves on to 3 and off to 2, so on covers off.
        /// </summary>
        void UpdateOnOrOffIcon(bool start, string on, string off)
        {
            GameObject onObject = GetObjectbyName(on);
            int onIndex = onObject.transform.GetSiblingIndex();

            GameObject offObject = GetObjectbyName(off);
            int offIndex = offObject.transform.GetSiblingIndex();

            int maxIndex = Mathf.Max(onIndex, offIndex);
            int minIndex = Mathf.Min(onIndex, offIndex);


            if (start)
            {
                onObject.transform.SetSiblingIndex(maxIndex);
                offObject.transform.SetSiblingIndex(minIndex);
            }
            else
            {
                onObject.transform.SetSiblingIndex(minIndex);
                offObject.transform.SetSiblingIndex(maxIndex);

            }

        }

        /// <summary>
        /// Fill level of the download bar, set on every PlayerProcess tick.
        /// </summary>
        Image m_DownloadImage;

        /// <summary>
        /// Requires the progress bar object to carry a ProcessSlider and a Background/Download
        /// child with an Image.
        /// </summary>
        void RegisterSliderHandler()
        {
            GameObject progress = GetObjectbyName(progressStr);

            playSlider = progress.GetComponent<ProcessSlider>();

            m_DownloadImage = playSlider.transform.Find(downloadName).GetComponent<Image>();

            playSlider.sliderHandlerPressed.AddListener(Slider_DragDown);
            playSlider.sliderHandlerReleased.AddListener(Slider_DragUp);
            playSlider.sliderHandlerClicked.AddListener(Slider_Click);
        }

        #region Component Life Cycle
        /// <summary>
        /// Called by PlayControl at end of file. Order moves on to the next file, Single seeks to
        /// 0, and None or any other mode shows the finished state, stores position 0 and calls the
        /// view's BackCallBack.
        /// </summary>
        void PlayEnding()
        {
            logger.Debug("PlayEnding callback ");

            PlayController_Loop loopMode = PlayControl.instance.GetLoopMode();

            switch (loopMode)
            {
                case PlayController_Loop.Order:
                    LoopOrder_Next(true);
                    break;
                case PlayController_Loop.Single:
                    PlayControl.instance.Seek(0);
                    break;
                case PlayController_Loop.None:
                default:
					UpdateStartOrPauseIcon(true);
					// Forces the bar and labels to their end values, since the last tick may have
					// run before the file reached its end.
					playSlider.value = 1;
					
					startTimeText.text = endTimeText.text;
                    
                    Player_Stop(true);
                    
                    controllerView.BackCallBack();
                    
                    break;
            }
        }

        /// <summary>
        /// Player status recorded when the headset is removed, so mounting it again resumes only
        /// what was playing before.
        /// </summary>
        PlayerControllerStatus vrFocusPlayerStatus;

        void VrFocusLost()
        {
            vrFocusPlayerStatus = m_PlayStatus;
            if (vrFocusPlayerStatus == PlayerControllerStatus.STARTED)
            {
                Button_Pause();
            }
        }

        void VrFocusAcquired()
        {
            if (vrFocusPlayerStatus == PlayerControllerStatus.STARTED)
            {
                Button_Play();
            }
            // Reset after each mount so a later mount without a prior removal does not resume
            // playback.
            vrFocusPlayerStatus = PlayerControllerStatus.STOPED;
        }

        /// <summary>
        /// Headset events are static OVRManager events, so OnDestroy must remove these handlers or
        /// they keep firing on a destroyed component.
        /// </summary>
        private void Awake()
        {
            controllerView = GetComponent<UGUI_PlayerControllerView>();

            RegisterButtonsEvent();

            OVRManager.HMDMounted += VrFocusAcquired;
            OVRManager.HMDUnmounted += VrFocusLost;

        }

        private void OnDestroy()
        {
            OVRManager.HMDMounted -= VrFocusAcquired;
            OVRManager.HMDUnmounted -= VrFocusLost;
        }

        UGUI_PlayerControllerView controllerView;

        /// <summary>
        /// Runs after Awake and after the first OnEnable, so InitSecondLevelUi and
        /// RegisterSliderHandler complete before the panels are toggled.
        /// </summary>
        public void Start()
        {
            logger.Debug("---------------------- UGUI_PlayerController Start ----------- name = " + gameObject.name);
            InitSecondLevelUi();
            RegisterSliderHandler();
        }

        /// <summary>
        /// Switching to TouchPressed stops PlayerProcess from overwriting the slider with the
        /// playback position and makes it show the slider's time instead.
        /// </summary>
        protected override void TouchpadRightPressed()
        {
            base.TouchpadRightPressed();
            currentPlayStatus = ProgressControl.TouchPressed;
        }

        protected override void TouchpadLeftPressed()
        {
            base.TouchpadLeftPressed();
            currentPlayStatus = ProgressControl.TouchPressed;
        }

        ScreenMode panelScreenMode = ScreenMode.PLANE;

        /// <summary>
        /// Restarts the idle timer and starts PlayerProcess immediately, then every interval
        /// seconds, by method name; the panel shows the player in 2D while it is visible.
        /// </summary>
        public override void OnEnable()
        {
            beginDisplay = Library.Library.GetTimeInMs();
            logger.Debug("---------------------- UGUI_PlayerController OnEnable ----------- ");
            InvokeRepeating("PlayerProcess", 0, interval);
            PlayControl.instance.Transform2D(true);
            BackgroundSwitch.SetLightFollowSystemStatus();

            base.OnEnable();
        }
        /// <summary>
        /// CancelInvoke stops the PlayerProcess repetition; closing the four panels means the next
        /// show starts with none open.
        /// </summary>
        public override void OnDisable()
        {
            logger.Debug("---------------------- UGUI_PlayerController OnDisable ----------- ");
            CancelInvoke();
            PlayControl.instance.Transform2D(false);
            
            SliderVolumeObject.SetActive(false);
            screenSelectObject.SetActive(false);
            modeSelectObject.SetActive(false);
            moreSelectObject.SetActive(false);
            

            base.OnDisable();
        }

	    /// <summary>
	    /// Duration of the current file in milliseconds; 0 means not yet known, and Player_Start
	    /// resets it for each new file.
	    /// </summary>
	    int m_FileTimeInMs;

        /// <summary>
        /// Per-tick update: hover-driven idle hide, download fill, duration fetch, then one step of
        /// the progress state machine.
        /// </summary>
        void PlayerProcess()
        {
            bool isChildHoverCanvas = false;
            float fillAmount = 0;
            float currentPercent = 0;
            FileInfo info;
            bool isDownload = false;


            if (playPanelObject != null)
            {
                isChildHoverCanvas = CheckHoverCanvas.HoverChild(playPanelObject.transform);
            }

            if (isChildHoverCanvas)
            {
                beginDisplay = Library.Library.GetTimeInMs();
            }

            // Deactivating the object triggers OnDisable, which cancels these ticks.
            if (Mathf.Abs(Library.Library.GetTimeInMs() - beginDisplay) > WaitDisappearDuring)
            {
                gameObject.SetActive(false);
            }

            // A false flag shows PlayControl's download schedule; a true flag keeps the bar empty.
            playContext.GetFileStatus(out isDownload);
            if (!isDownload)
            {
                m_DownloadImage.fillAmount = PlayControl.instance.GetPlayDownloadSchedule();
            }
            else
            {
                m_DownloadImage.fillAmount = 0;
            }

            // Until GetInfo succeeds, both labels show zero time and the slider stays at 0, and no
            // seek is applied.
            if (m_FileTimeInMs == 0)
            {
                if (PlayControl.instance.GetInfo(out info))
                {
                    m_FileTimeInMs = info.fileTimeInMs;
                }
                else
                {
                    startTimeText.text = Library.Library.Lib_Time2Str(0);
                    endTimeText.text = Library.Library.Lib_Time2Str(0);
                    playSlider.value = 0;
                }
            }
            else
            {
                switch (currentPlayStatus)
                {
                    // Example: 30000 ms played of 120000 ms gives 0.25; the clamp keeps the slider
                    // within 0 to 1 if the reported time passes the duration.
                    case ProgressControl.Normal:
                        int curr = PlayControl.instance.GetCurrentTimeInMs();
                        startTimeText.text = Library.Library.Lib_Time2Str(curr);
                        endTimeText.text = Library.Library.Lib_Time2Str(m_FileTimeInMs);
                        currentPercent = (m_FileTimeInMs == 0) ? 0 : ((float)curr / m_FileTimeInMs);
						currentPercent = Mathf.Clamp(currentPercent, 0, 1);
                        playSlider.value = currentPercent;
                        break;
                    // Example: clickPercent 0.5 of 120000 ms seeks to 60000 ms, once, then returns
                    // to Normal.
                    case ProgressControl.UiClicked:
                        int target = (int)(m_FileTimeInMs * clickPercent);
                        startTimeText.text = Library.Library.Lib_Time2Str(target);
                        PlayControl.instance.Seek(target);
                        currentPlayStatus = ProgressControl.Normal;
                        break;
                    // While the handle is held only the label follows it; on release, e.g. a
                    // slider at 0.75 of 120000 ms seeks to 90000 ms.
                    case ProgressControl.UiDragging:
                        int dragMs = 0;

                        if (sliderHandlerPressed)
                        {
                            fillAmount = playSlider.value;
                            dragMs = (int)(m_FileTimeInMs * fillAmount);
                            startTimeText.text = Library.Library.Lib_Time2Str(dragMs);
                        }
                        else
                        {
                            dragMs = (int)(m_FileTimeInMs * playSlider.value);
                            PlayControl.instance.Seek(dragMs);
                            currentPlayStatus = ProgressControl.Normal;
                        }
                        break;
                    // Returns to Normal on the first tick with neither touchpad side held, but
                    // this tick still shows the slider's time.
                    case ProgressControl.TouchPressed:
                        if (!touchpadLeftPressed && !touchpadRightPressed)
                        {
                            currentPlayStatus = ProgressControl.Normal;
                        }

                        int touchMs = (int)(m_FileTimeInMs * playSlider.value);
                        startTimeText.text = Library.Library.Lib_Time2Str(touchMs);
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
