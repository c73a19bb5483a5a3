/*
 * Scene-side playback controller that forwards user actions to the Player singleton and keeps the
 * five screen shapes in sync with it. Player.GetPlayerController is looked up on every call rather
 * than cached. This component tracks what the Player does not: volume, track, subtitle, loop mode
 * and the screen mode it has shown. Aspect changes are deferred: SetAspectRate only records the
 * wanted mode, and Update applies it to the plane, cylinder and cinema screens on a later frame,
 * rescaling them and moving their recorded sibling objects along. Thumbnail and media-info helpers
 * use MediaInfo separately from playback, each with its own busy state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.DatabaseHelper;
using VrPlayer.Library;
using VrPlayer.Browser;

namespace VrPlayer.PlayController
{
    /// <summary>
    /// 3D控制器
    /// </summary>
    public class PlayControl : MonoBehaviour
    {
        /// <summary>
        /// Broadcasts ControllerPlay when playback starts and ControllerStop when it stops or an
        /// unlooped play ends.
        /// </summary>
        public PlayerEvents playerStatusEvent = new PlayerEvents();

        /// <summary>
        /// Set by the first Awake; a later instance removes itself, so this stays the one component
        /// in use.
        /// </summary>
        public static PlayControl instance = null;

        /// <summary>
        /// Root objects for each screen shape; Start looks up a child named by mainScreenStr under
        /// each one, and SetScreenType shows only one root at a time.
        /// </summary>
        public GameObject plane;
        public GameObject cylinder;
        public GameObject sphere180;
        public GameObject sphere360;
        public GameObject cinema;

        /// <summary>
        /// Name of the child under each screen root that is handed to the Player as the render
        /// surface.
        /// </summary>
        const string mainScreenStr = "MainScreen";

        /// <summary>
        /// Width-to-height ratios applied through SetRatio, for example 16/9 = 1.778 times the
        /// screen's height.
        /// </summary>
        const float ratio16To9 = 16.0f / 9.0f;
        const float ratio4To3 = 4.0f / 3.0f;
        const float ratio221 = 2.21f;
        const float ratio1To1 = 1.0f;

        /// <summary>
        /// Last value passed to SetVolume; it is only updated when a Player was found.
        /// </summary>
        private int m_CurrentVolume;
        /// <summary>
        /// Wanted aspect mode; Update applies it only while aspectActualSeted is false.
        /// </summary>
        private AspectMode m_SetAspect = AspectMode.ASPECE_16_9;
        /// <summary>
        /// False means an aspect change is pending; starting true means no resize happens until
        /// SetAspectRate is called.
        /// </summary>
        private bool aspectActualSeted = true;
        /// <summary>
        /// Busy state of the thumbnail helper; load and analyse block a new Thumbnail_Start and are
        /// the only states Thumbnail_Stop acts on.
        /// </summary>
        private MediaLoadStatus m_PlayStatus;
        /// <summary>
        /// Source name of the last play started through StartPlay or StartPlayOnline.
        /// </summary>
        private string m_PreviousProg;
        /// <summary>
        /// Fallback labels used by GetTracksName and GetSubtsName when a stream has neither
        /// language nor title.
        /// </summary>
        const string track = "track";
        const string subtitle = "subtitle";
        /// <summary>
        /// Defaults restored by StopPlay: track index 1 and subtitle index 0.
        /// </summary>
        private int m_CurrentTrackIndex = 1;
        private int m_CurrentSubtIndex = 0;
        private string m_CurrentSubtCode = String.Empty;
        /// <summary>
        /// Screen transforms cached in Start; SetScreenRatio rescales these, so Start must have run
        /// before any aspect is applied.
        /// </summary>
        private Transform planeTransform = null;
        private Transform curveTransform = null;
        private Transform cinemaTransform = null;
        private ScreenMode m_CurrentScreenMode = ScreenMode.PLANE;
        /// <summary>
        /// Sibling objects of the plane and curved screens mapped to their positions in the
        /// screen's local space, recorded in Start so they can be put back after a rescale.
        /// </summary>
        private Dictionary<Transform, Vector3> planeItemsPos = new Dictionary<Transform, Vector3>();
        private Dictionary<Transform, Vector3> curveItemsPos = new Dictionary<Transform, Vector3>();

        private GameObject planeScreen = null;
        private GameObject curveScreen = null;
        private GameObject hemisphereScreen = null;
        private GameObject sphereScreen = null;
        private GameObject cinemaScreen = null;
        /// <summary>
        /// True only while an online play started by StartPlayOnline is running; StopPlay uses it
        /// to decide whether to call the download stop handler.
        /// </summary>
        private bool isPlayOnline = false;
        /// <summary>
        /// Handed out by DownloadManager.StartDownloadForPlaying; StopPlay calls it once with the
        /// source name and then drops it.
        /// </summary>
        private PlayOnlineStopEvent m_StopOnlineHandler = null;
        /// <summary>
        /// True between a MediaInfo_Start that found a controller and the next MediaInfo_Stop.
        /// </summary>
        private bool m_MediaInfoGetting = false;
        /// <summary>
        /// Any mode other than None suppresses the stop broadcast in NotifyStopPlay.
        /// </summary>
        private PlayController_Loop m_LoopMode = PlayController_Loop.None;

        public void SetLoopMode(PlayController_Loop mode)
        {
            m_LoopMode = mode;
        }

        public PlayController_Loop GetLoopMode()
        {
            return m_LoopMode;
        }

        /// <summary>
        /// Added after the caller's end handler on Player.OnPlayEnding, so it runs when a play
        /// ends.
        /// </summary>
        private void NotifyStopPlay()
        {
            // With looping on, the play is not treated as finished, so listeners get no
            // ControllerStop.
            if(m_LoopMode != PlayController_Loop.None)
            {
                return;
            }
            playerStatusEvent.Invoke(PlayController_Status.ControllerStop);
        }

        /// <summary>
        /// Applies global user settings; the aspect is only queued and is drawn by Update, while
        /// the picture values go straight to the Player without the clamping that SetBrightness and
        /// the similar setters here apply.
        /// </summary>
        public void SetPlayerByUserSet(UserSettingRecord set)
        {
            //全局设置
            Player control = Player.GetPlayerController();
            if (control == null)
            {
                return;
            }
            SetAspectRate((AspectMode)set.Ratio);
            control.SetBrightness(set.Brightness);
            control.SetContrast(set.Contrast);
            control.SetEyeSwap(set.Exchange);
            // Sample is passed as is, not through the 1 + rate / 50 mapping used by this class's
            // SetSuperSample.
            control.SetSuperSample(set.Sample);
            control.SetChromaticity(set.Tinge);
        }


        /// <summary>
        /// Same steps as SetPlayerByUserSet, taken from a per-program settings record.
        /// </summary>
        public void SetPlayerByProgSet(ProgramSettingRecord set)
        {
            Player control = Player.GetPlayerController();
            if (control == null)
            {
                return;
            }
            SetAspectRate((AspectMode)set.Ratio);
            control.SetBrightness(set.Brightness);
            control.SetContrast(set.Contrast);
            control.SetEyeSwap(set.Exchange);
            control.SetSuperSample(set.Sample);
            control.SetChromaticity(set.Tinge);
        }

        /// <summary>
        /// Restores screen shape and 3D mode from a history record on the Player only; unlike
        /// SetScreenMode, this neither switches the visible screen root nor updates
        /// m_CurrentScreenMode.
        /// </summary>
        public void SetPlayerByHistory(PlayHistoryRecord set)
        {
            Player control = Player.GetPlayerController();
            if (control == null)
            {
                return;
            }
            control.SetScreenMode((ScreenMode)set.PlayScreen);
            control.Set3DMode((Video3DMode)set.ProgramType);
        }


        /// <summary>
        /// Stops playback and resets track and subtitle choices; ControllerStop is sent here
        /// regardless of loop mode.
        /// </summary>
        public void StopPlay()
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                // Lets the download side end its playing task before the player stops; clearing
                // the handler keeps it from being called twice.
                if (isPlayOnline && m_StopOnlineHandler != null)
                {
                    m_StopOnlineHandler(control.mSourceName);
                    m_StopOnlineHandler = null;
                }
                isPlayOnline = false;
                control.Stop();
                playerStatusEvent.Invoke(PlayController_Status.ControllerStop);
            }
            // Reset even when no Player exists; the code page becomes null rather than the empty
            // string it starts as.
            m_CurrentTrackIndex = 1;
            m_CurrentSubtIndex = 0;
            m_CurrentSubtCode = null;
        }

        /// <summary>
        /// Hides every screen root; CloseMediaPlayer calls it last in both of its paths.
        /// </summary>
        public void CloseAllPlayScreen()
        {
            if (plane.activeSelf)
            {
                plane.SetActive(false);
            }

            if (cylinder.activeSelf)
            {
                cylinder.SetActive(false);
            }

            if (sphere180.activeSelf)
            {
                sphere180.SetActive(false);
            }

            if (sphere360.activeSelf)
            {
                sphere360.SetActive(false);
            }

            if (cinema.activeSelf)
            {
                cinema.SetActive(false);
            }
        }

        /// <summary>
        /// Only records the path on the Player; nothing is loaded until StartPlay or
        /// StartPlayOnline.
        /// </summary>
        public void SetSource(string file)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetSource(file);
            }
        }

        /// <summary>
        /// Returns the source only while playing or paused, otherwise null, which CloseMediaPlayer
        /// uses to skip saving history.
        /// </summary>
        public string GetSource()
        {
            Player control = Player.GetPlayerController();
            PlayerControllerStatus status;
            string file = null;
            if (control != null)
            {
                status = control.GetCurrentStatus();
                if (status == PlayerControllerStatus.STARTED
                    || status == PlayerControllerStatus.PAUSED)
                {
                    file = control.mSourceName;
                }
            }
            return file;
        }

        public string GetPreviousPlay()
        {
            return m_PreviousProg;
        }

        /// <summary>
        /// Parameters shadow the public fields; Start passes the MainScreen children here, not the
        /// roots.
        /// </summary>
        private void InitializeScreen(GameObject plane,
                                      GameObject cylinder,
                                      GameObject sphere180,
                                      GameObject sphere360,
                                      GameObject cinema)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetScreen(plane, cylinder, sphere180, sphere360, cinema);
            }
        }

        /// <summary>
        /// Starts local playback at startTime milliseconds; a non-null endHandler replaces every
        /// handler on OnPlayEnding, then NotifyStopPlay is chained after it, while a null one
        /// leaves the old handlers in place.
        /// </summary>
        public void StartPlay(int startTime, PlayerControlEventHandler endHandler)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                isPlayOnline = false;
                // Player.Start returns early unless stopped, but the play event and m_PreviousProg
                // below are set either way.
                control.Start(startTime);
                playerStatusEvent.Invoke(PlayController_Status.ControllerPlay);
                m_PreviousProg = control.mSourceName;
                if (endHandler != null)
                {
                    control.OnPlayEnding = endHandler;
                    control.OnPlayEnding += NotifyStopPlay;
                }
            }
        }

        /// <summary>
        /// Plays the current source while it downloads; listeners get ControllerPlay before the
        /// download task is requested.
        /// </summary>
        public void StartPlayOnline(PlayerControlEventHandler endHandler)
        {
            int taskId = -1;
            Player control = Player.GetPlayerController();
            string Url = String.Empty;
            if (control != null)
            {
                Url = control.mSourceName;
                playerStatusEvent.Invoke(PlayController_Status.ControllerPlay);
                m_PreviousProg = control.mSourceName;
                // Also fills m_StopOnlineHandler, which StopPlay later calls; a task id of -1
                // means no task was created.
                taskId = DownloadManager.instance.StartDownloadForPlaying(Url, out m_StopOnlineHandler);
                Debug.Log("StartPlayOnline file = " + Url + " task = " + taskId);
                if (taskId != -1)
                {
                    isPlayOnline = true;
                    // The online flag is set before starting so StopPlay will release the download
                    // if playback is stopped.
                    control.StartOnline(taskId);
                    if (endHandler != null)
                    {
                        control.OnPlayEnding = endHandler;
                        control.OnPlayEnding += NotifyStopPlay;
                    }
                }
                else
                {
                    Debug.Log("[Error] Download file = " + Url);
                }

            }
        }

        /// <summary>
        /// Fraction of the current source downloaded, as reported by DownloadManager for that name;
        /// 0 when no Player exists.
        /// </summary>
        public float GetPlayDownloadSchedule()
        {
            Player control = Player.GetPlayerController();
            float ratio = 0.0f;
            if (control != null)
            {
                ratio = DownloadManager.instance.GetScheduleForPlaying(control.mSourceName);
            }
            return ratio;
        }

        public void Seek(int startTime)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.Seek(startTime);
            }
        }

        /// <summary>
        /// Order matters only for state: the Player switches material, the matching root is shown,
        /// then the mode is remembered for GetScreenMode.
        /// </summary>
        public void SetScreenMode(ScreenMode mode)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetScreenMode(mode);
            }
            SetScreenType(mode);
            m_CurrentScreenMode = mode;
        }

        /// <summary>
        /// Returns the mode last set through SetScreenMode, which can differ from
        /// GetCurrentScreenMode after SetPlayerByHistory.
        /// </summary>
        public ScreenMode GetScreenMode()
        {
            return m_CurrentScreenMode;
        }

        public void Set3DMode(Video3DMode mode)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.Set3DMode(mode);
            }
        }

        public PlayerControllerStatus GetCurrentStatus()
        {
            Player control = Player.GetPlayerController();
            PlayerControllerStatus ret = PlayerControllerStatus.STOPED;
            if (control != null)
            {
                ret = control.GetCurrentStatus();
            }
            return ret;
        }

        /// <summary>
        /// The new FileInfo is replaced by Player.GetInfo, which leaves null on failure, so callers
        /// must check the result before using fileInfo.
        /// </summary>
        public bool GetInfo(out FileInfo fileInfo)
        {
            bool result = false;
            fileInfo = new FileInfo();
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                result = control.GetInfo(out fileInfo);
            }
            return result;
        }

        public void Pause()
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.Pause();
            }
        }

        public void Resume()
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.Resume();
            }
        }

        /// <summary>
        /// The Player maps this value by dividing it by 255.
        /// </summary>
        public void SetVolume(int value)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetVolume(value);
                m_CurrentVolume = value;
            }
        }

        /// <summary>
        /// Reports the cached value, not the player's actual level.
        /// </summary>
        public int GetVolume()
        {
            return m_CurrentVolume;
        }

        /// <summary>
        /// The index is stored even if the Player ignores it because playback is stopped.
        /// </summary>
        public void SetTrack(int track)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                m_CurrentTrackIndex = track;
                control.SetTrack(track);
            }
        }

        public int GetTrack()
        {
            return m_CurrentTrackIndex;
        }

        /// <summary>
        /// Index and code page are cached first; Player.SetSubtWithCodePage ignores the call when
        /// stopped.
        /// </summary>
        public void SetSubtWithCodePage(int SubtIndex, string codePage)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                m_CurrentSubtIndex = SubtIndex;
                m_CurrentSubtCode = codePage;
                control.SetSubtWithCodePage(SubtIndex, codePage);
            }
        }

        public int GetSubtIndex()
        {
            return m_CurrentSubtIndex;
        }

        public string GetCodePage()
        {
            return m_CurrentSubtCode;
        }

        public int GetCurrentTimeInMs()
        {
            Player control = Player.GetPlayerController();
            int ret = 0;
            if (control != null)
            {
                ret = control.GetCurrentTimeInMs();
            }
            return ret;
        }

        public Video3DMode Get3DMode()
        {
            Player control = Player.GetPlayerController();
            Video3DMode ret = Video3DMode.NONE;
            if (control != null)
            {
                ret = control.Get3DMode();
            }
            return ret;
        }

        /// <summary>
        /// Values outside 0 to 100 are clamped, so 130 becomes 100; the Player maps 0 to 100 onto
        /// -0.5 to 0.5.
        /// </summary>
        public void SetBrightness(int value)
        {
            value = Mathf.Clamp(value, 0, 100);
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetBrightness(value);
            }
        }

        /// <summary>
        /// Saturation reaches the Player through SetChromaticity.
        /// </summary>
        public void SetSaturation(int value)
        {
            value = Mathf.Clamp(value, 0, 100);
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetChromaticity(value);
            }
        }

        public void SetContrast(int value)
        {
            value = Mathf.Clamp(value, 0, 100);
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetContrast(value);
            }
        }

        public void SetEyeSwap(bool enalbe)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetEyeSwap(enalbe);
            }

        }

        /// <summary>
        /// Maps 0 to 100 onto a factor of 1.0 to 3.0: 25 gives 1.5, 50 gives 2.0, 100 gives 3.0.
        /// </summary>
        public void SetSuperSample(int rate)
        {
            rate = Mathf.Clamp(rate, 0, 100);
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetSuperSample(1.0f + rate / 50.0f);
            }
        }

        /// <summary>
        /// Sphere screens keep their shape; only plane, cylinder and cinema are resized.
        /// </summary>
        private void SetRatio(float ratio)
        {
            SetScreenRatio(ScreenMode.PLANE, ratio);
            SetScreenRatio(ScreenMode.CYLINDER, ratio);
            SetScreenRatio(ScreenMode.CINEMA, ratio);
        }

        /// <summary>
        /// Deferred: Update applies the mode on the next frame whose number is a multiple of 5.
        /// </summary>
        public void SetAspectRate(AspectMode mode)
        {
            m_SetAspect = mode;
            aspectActualSeted = false;
        }

        /// <summary>
        /// Asks the Player, so it reflects SetPlayerByHistory as well as SetScreenMode.
        /// </summary>
        public ScreenMode GetCurrentScreenMode()
        {
            Player control = Player.GetPlayerController();
            ScreenMode ret = ScreenMode.PLANE;
            if (control != null)
            {
                ret = control.GetCurrentScreenMode();
            }
            return ret;
        }

        /// <summary>
        /// Starts a thumbnail grab; returns false only while a previous grab is still load or
        /// analyse, and returns true without changing state when no MediaInfo controller exists.
        /// </summary>
        public bool Thumbnail_Start(string filePath, int width, int height)
        {
            MediaInfo controller;
            if ((m_PlayStatus == MediaLoadStatus.load)
                || (m_PlayStatus == MediaLoadStatus.analyse))
            {
                return false;
            }
            controller = MediaInfo.GetMediaInfoController();
            if (controller != null)
            {
                LogManager.Debug("-------- controller.loadMediaFile  loading filePath = " + filePath);
                // The 15000 is passed to StartThumbnail as given.
                controller.StartThumbnail(filePath, 15000, width, height);
                m_PlayStatus = MediaLoadStatus.load;
            }
            return true;
        }

        /// <summary>
        /// Only acts on a grab in progress; state is set to stop even if no controller is found.
        /// </summary>
        public bool Thumbnail_Stop()
        {
            MediaInfo controller;
            if ((m_PlayStatus != MediaLoadStatus.load)
                && (m_PlayStatus != MediaLoadStatus.analyse))
            {
                return false;
            }
            controller = MediaInfo.GetMediaInfoController();
            if (controller != null)
            {
                LogManager.Debug("-------- controller.unloadFile  controller.unloadFile ");
                controller.StopThumbnail();
            }
            m_PlayStatus = MediaLoadStatus.stop;
            return true;
        }

        /// <summary>
        /// A failed read moves the state to analyse, which still counts as busy, so the caller
        /// keeps polling or calls Thumbnail_Stop.
        /// </summary>
        public bool Thumbnail_GetData(out byte[] imageData)
        {
            bool result = false;
            byte[] byteArray;
            MediaInfo controller;
            imageData = null;
            controller = MediaInfo.GetMediaInfoController();
            if (controller != null)
            {
                result = controller.getMediaImage(out byteArray);
                if (result == true)
                {
                    imageData = byteArray;
                }
                else
                {
                    m_PlayStatus = MediaLoadStatus.analyse;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false while an earlier load is still open, so MediaInfo_Stop must run before
        /// another file is loaded.
        /// </summary>
        public bool MediaInfo_Start(string filePath)
        {
            bool result = false;
            MediaInfo controller = null;

            if (m_MediaInfoGetting == false)
            {
                controller = MediaInfo.GetMediaInfoController();
                if (controller != null)
                {
                    controller.loadMediaFile(filePath);
                    result = true;
                    m_MediaInfoGetting = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Safe to repeat: after the first call the flag is false and later calls do nothing.
        /// </summary>
        public void MediaInfo_Stop()
        {
            MediaInfo controller = null;
            if (m_MediaInfoGetting)
            {
                controller = MediaInfo.GetMediaInfoController();
                if (controller != null)
                {
                    controller.unloadFile();
                }
                m_MediaInfoGetting = false;
            }
        }

        /// <summary>
        /// Returns false with fileInfo null when no file is loaded or the controller could not read
        /// it.
        /// </summary>
        public bool MediaInfo_GetData(out FileInfo fileInfo)
        {
            bool result = false;
            MediaInfo controller = null;

            fileInfo = null;
            if (m_MediaInfoGetting)
            {
                fileInfo = new FileInfo();
                controller = MediaInfo.GetMediaInfoController();
                if (controller != null)
                {
                    result = controller.GetInfo(out fileInfo);
                }
            }
            if (result == false)
            {
                fileInfo = null;
            }
            return result;
        }

        public void SetChannelSpeaker(GameObject speaker, int index)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetChannelSpeaker(speaker, index);
            }
        }

        public void SetAudioSpeaker(GameObject speakers, int channelNum)
        {
            Player control = Player.GetPlayerController();
            if (control != null)
            {
                control.SetAudioSpeaker(speakers, channelNum);
            }
        }


        /// <summary>
        /// Makes name unique among the dictionary's keys by adding a counter from 0: with "eng" and
        /// "eng0" taken, "eng" becomes "eng1".
        /// </summary>
        private void GetKeyName(Dictionary<string, int> dic, ref string name)
        {
            string testName = name;
            int num = 0;
            while (dic.ContainsKey(testName))
            {
                testName = String.Format("{0}{1}", name, num++);
            }
            name = testName;
        }

        /// <summary>
        /// Builds a label-to-stream-index map, preferring language, then title, then "track";
        /// labels already in dstContexts are kept, and new ones are made unique so Add never meets
        /// a duplicate.
        /// </summary>
        public void GetTracksName(List<AudioInfo> srcParams, ref Dictionary<string, int> dstContexts)
        {
            string title = null;
            foreach (AudioInfo it in srcParams)
            {
                if (!String.IsNullOrEmpty(it.language))
                {
                    title = it.language;
                }
                else if (!String.IsNullOrEmpty(it.title))
                {
                    title = it.title;
                }
                else
                {
                    title = track;
                }
                GetKeyName(dstContexts, ref title);
                dstContexts.Add(title, it.streamIndex);
            }
        }

        /// <summary>
        /// Same labels as the dictionary overload, without the stream indexes.
        /// </summary>
        public void GetTracksName(List<AudioInfo> srcParams, out List<string> dstContexts)
        {
            Dictionary<string, int> temp = new Dictionary<string, int>();
            GetTracksName(srcParams, ref temp);
            dstContexts = new List<string>(temp.Keys);
        }

        /// <summary>
        /// Subtitle version of GetTracksName, with "subtitle" as the fallback label.
        /// </summary>
        public void GetSubtsName(List<SubtitleInfo> srcParams, ref Dictionary<string, int> dstContexts)
        {
            string title = null;
            foreach (SubtitleInfo it in srcParams)
            {
                if (!String.IsNullOrEmpty(it.language))
                {
                    title = it.language;
                }
                else if (!String.IsNullOrEmpty(it.title))
                {
                    title = it.title;
                }
                else
                {
                    title = subtitle;
                }
                GetKeyName(dstContexts, ref title);
                dstContexts.Add(title, it.streamIndex);
            }
        }

        /// <summary>
        /// Passes the flag to the Player's setPanelAvailable.
        /// </summary>
        public void Transform2D(bool enable)
        {
            Player controler = Player.GetPlayerController();
            if(controler != null)
            {
                controler.setPanelAvailable(enable);
            }
        }

        public void GetSubtsName(List<SubtitleInfo> srcParams, out List<string> dstContexts)
        {
            Dictionary<string, int> temp = new Dictionary<string, int>();
            GetSubtsName(srcParams, ref temp);
            dstContexts = new List<string>(temp.Keys);
        }

        /// <summary>
        /// Saves where playback stopped before closing: position, current time, 3D mode and screen
        /// mode go into the file's history record, then playback stops and every screen root is
        /// hidden.
        /// </summary>
        public void CloseMediaPlayer()
        {
            int playtime = 0;
            string file = String.Empty;
            string postion = String.Empty;
            PlayHistoryRecord record;
            PlayerControllerStatus status = PlayerControllerStatus.STOPED;
            bool isFileExist = false;
            status = GetCurrentStatus();
            // Nothing is playing, so there is no position to save.
            if (status == PlayerControllerStatus.STOPED)
            {
                CloseAllPlayScreen();
                return;
            }

            playtime = GetCurrentTimeInMs();
            file = GetSource();
            // Position is stored as the string from Lib_Time2Str, not as milliseconds.
            postion = Library.Library.Lib_Time2Str(playtime);
            if (!String.IsNullOrEmpty(file))
            {
                // Creates the record if the file has none, so the update below always has one to
                // write.
                record = DatabaseHelper.DatabaseHelper.PlayHistory_GetOrCreateRecordByFileName(file, ref isFileExist);
                record.PlayTime = Library.Library.System_GetCurrentTime();
                record.StopPostion = postion;
                record.ProgramType = (uint)Get3DMode();
                record.PlayScreen = (uint)GetCurrentScreenMode();
                DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByParams(file, record);
                // StopPlay comes after the save because it resets the Player state the record was
                // read from.
                StopPlay();
            }

            CloseAllPlayScreen();
        }

        /// <summary>
        /// Keeps height and sets width to ratio times height, keeping the sign of x so a mirrored
        /// screen stays mirrored: height 2 at 16:9 gives x = 3.556, or -3.556 if x was negative.
        /// </summary>
        private void SetScreenRatio(ScreenMode mode, float ratio)
        {
            Vector3 localSize = Vector3.zero;
            Transform screenTransform = null;

            if (mode == ScreenMode.PLANE)
            {
                screenTransform = planeTransform;
                localSize = screenTransform.localScale;
                ratio = localSize.x > 0 ? ratio : -ratio;

                screenTransform.localScale = new Vector3(ratio * localSize.y, localSize.y, localSize.z);
                Dictionary<Transform, Vector3>.KeyCollection keys = planeItemsPos.Keys;
                foreach (Transform key in keys)
                {
                    Vector3 localPos;
                    if (planeItemsPos.TryGetValue(key, out localPos))
                    {
                        // TransformPoint uses the new scale, so each sibling moves with the
                        // resized screen, keeping its place in the screen's local space.
                        key.position = planeTransform.TransformPoint(localPos);
                    }
                }
            }
            else if (mode == ScreenMode.CINEMA)
            {
                // The cinema screen has no recorded siblings, so only its scale changes.
                screenTransform = cinemaTransform;
                localSize = screenTransform.localScale;
                ratio = localSize.x > 0 ? ratio : -ratio;
                screenTransform.localScale = new Vector3(ratio * localSize.y, localSize.y, localSize.z);
            }
            else if (mode == ScreenMode.CYLINDER)
            {
                screenTransform = curveTransform;
                localSize = screenTransform.localScale;
                ratio = localSize.x > 0 ? ratio : -ratio;

                screenTransform.localScale = new Vector3(ratio * localSize.y, localSize.y, localSize.z);
                Dictionary<Transform, Vector3>.KeyCollection keys = curveItemsPos.Keys;
                foreach (Transform key in keys)
                {
                    Vector3 localPos;
                    if (curveItemsPos.TryGetValue(key, out localPos))
                    {
                        key.position = curveTransform.TransformPoint(localPos);
                    }
                }
            }
        }

        /// <summary>
        /// Shows exactly one root for known modes; any other value leaves visibility unchanged.
        /// </summary>
        private void SetScreenType(ScreenMode type)
        {
            switch (type)
            {
                case ScreenMode.PLANE:
                    plane.SetActive(true);
                    cylinder.SetActive(false);
                    sphere180.SetActive(false);
                    sphere360.SetActive(false);
                    cinema.SetActive(false);
                    break;
                case ScreenMode.CYLINDER:
                    plane.SetActive(false);
                    cylinder.SetActive(true);
                    sphere180.SetActive(false);
                    sphere360.SetActive(false);
                    cinema.SetActive(false);
                    break;
                case ScreenMode.SPHERE_180:
                    plane.SetActive(false);
                    cylinder.SetActive(false);
                    sphere180.SetActive(true);
                    sphere360.SetActive(false);
                    cinema.SetActive(false);
                    break;
                case ScreenMode.SPHERE_360:
                    plane.SetActive(false);
                    cylinder.SetActive(false);
                    sphere180.SetActive(false);
                    sphere360.SetActive(true);
                    cinema.SetActive(false);
                    break;
                case ScreenMode.CINEMA:
                    plane.SetActive(false);
                    cylinder.SetActive(false);
                    sphere180.SetActive(false);
                    sphere360.SetActive(false);
                    cinema.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hooks headset events only on the kept instance: taking the headset off pauses and
        /// putting it on resumes.
        /// </summary>
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                OVRManager.HMDMounted += HMDMounted;
                OVRManager.HMDUnmounted += HMDUnmounted;
            }
            else
            {
                // Removes only this component, not its GameObject.
                UnityEngine.Object.Destroy(this);
            }
        }

        /// <summary>
        /// Also runs for a removed duplicate, whose handlers were never added; removing them then
        /// has no effect.
        /// </summary>
        void OnDestroy()
        {
            OVRManager.HMDMounted -= HMDMounted;
            OVRManager.HMDUnmounted -= HMDUnmounted;
        }

        /// <summary>
        /// Player.Resume only acts when paused, so mounting during stop or play does nothing.
        /// </summary>
        void HMDMounted()
        {
            instance.Resume();
        }

        void HMDUnmounted()
        {
            instance.Pause();
        }

        /// <summary>
        /// Runs after Awake and before the first Update, so the transforms SetScreenRatio needs are
        /// cached before any aspect is applied.
        /// </summary>
        void Start()
        {
            planeScreen = plane.transform.Find(mainScreenStr).gameObject;
            curveScreen = cylinder.transform.Find(mainScreenStr).gameObject;
            hemisphereScreen = sphere180.transform.Find(mainScreenStr).gameObject;
            sphereScreen = sphere360.transform.Find(mainScreenStr).gameObject;
            cinemaScreen = cinema.transform.Find(mainScreenStr).gameObject;

            InitializeScreen(planeScreen, curveScreen, hemisphereScreen, sphereScreen, cinemaScreen);
            planeTransform = planeScreen.transform;
            curveTransform = curveScreen.transform;
            cinemaTransform = cinemaScreen.transform;
            // Sibling positions are captured once here, at the scene's starting scale; objects
            // added later are not moved by aspect changes.
            List<Transform> tempList = UnityLib.GetScreenBrothers(planeTransform);
            foreach (Transform child in tempList)
            {
                planeItemsPos.Add(child, planeTransform.InverseTransformPoint(child.position));
            }
            tempList = UnityLib.GetScreenBrothers(curveTransform);
            foreach (Transform child in tempList)
            {
                curveItemsPos.Add(child, curveTransform.InverseTransformPoint(child.position));
            }
        }

        /// <summary>
        /// Polled work is throttled to one frame in five.
        /// </summary>
        void Update()
        {
            if (Time.frameCount % 5 == 0)
            {
                if (!aspectActualSeted)
                {
                    switch (m_SetAspect)
                    {
                        case AspectMode.ASPECE_16_9:
                            {
                                SetRatio(ratio16To9);
                                aspectActualSeted = true;
                            }
                            break;
                        case AspectMode.ASPECE_1_1:
                            {
                                SetRatio(ratio1To1);
                                aspectActualSeted = true;
                            }
                            break;
                        case AspectMode.ASPECE_22_1:
                            {
                                SetRatio(ratio221);
                                aspectActualSeted = true;
                            }
                            break;
                        case AspectMode.ASPECE_4_3:
                            {
                                SetRatio(ratio4To3);
                                aspectActualSeted = true;
                            }
                            break;
                        case AspectMode.ASPECE_AUTO:
                            {
                                FileInfo info;
                                float ratio;
                                float ratio_num;
                                float ratio_den;
                                bool bResutl;
                                Player control = Player.GetPlayerController();
                                // AUTO needs stream info, which only exists while playing or
                                // paused; if GetInfo fails the flag stays false and a later fifth
                                // frame tries again.
                                PlayerControllerStatus status = control.GetCurrentStatus();
                                if (status == PlayerControllerStatus.STARTED ||
                                    status == PlayerControllerStatus.PAUSED)
                                {
                                    bResutl = control.GetInfo(out info);
                                    if (bResutl == true)
                                    {
                                        ratio_num = info.videoSteam.displayRatio.ratio_num;
                                        ratio_den = info.videoSteam.displayRatio.ratio_dem;
                                        // A display ratio of 4/3 gives 1.333; a zero denominator
                                        // falls back to 16:9.
                                        ratio = ratio_den != 0 ? ratio_num / ratio_den : ratio16To9;
                                        LogManager.Debug("----------- ratio = " + ratio + " ratio_num = " + info.videoSteam.displayRatio.ratio_num + " ratio_dem = " + info.videoSteam.displayRatio.ratio_dem);
                                        SetRatio(ratio);
                                        aspectActualSeted = true;
                                    }
                                }
                                else
                                {
                                    // Nothing is loaded, so 16:9 is used and AUTO is not retried
                                    // until SetAspectRate is called again.
                                    SetRatio(ratio16To9);
                                    aspectActualSeted = true;
                                }
                            }
                            break;
                        default:
                            {
                                // Unknown modes are replaced by 16:9 in both the screen and the
                                // stored setting.
                                SetRatio(ratio16To9);
                                m_SetAspect = AspectMode.ASPECE_16_9;
                                aspectActualSeted = true;
                            }
                            break;
                    }
                }
            }
        }

    }
}
