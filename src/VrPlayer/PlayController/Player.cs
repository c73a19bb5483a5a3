/*
 * Singleton facade over an AndroidMediaPlayer component, created lazily on a new "[PLAYER]"
 * GameObject the first time GetPlayerController is called. It keeps its own status of STOPED,
 * STARTED or PAUSED, and that status decides which requests reach the media component: Start needs
 * STOPED, Seek, track and subtitle changes need it not STOPED, and Pause and Resume only move
 * between STARTED and PAUSED. Picture settings on a 0 to 100 scale are recentred before being
 * forwarded, and the screen objects from SetScreen are passed straight to the media component.
 */
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.Library;

namespace VrPlayer.PlayController
{

    public class Player
    {
        /// <summary>
        /// Set by SetSource and loaded by Start or StartOnline; PlayControl also reads it for
        /// history, download lookups and the previous play.
        /// </summary>
        public string mSourceName;
        /// <summary>
        /// Delegates assigned from outside; PlayControl replaces OnPlayEnding on each start and
        /// chains its own handler after it.
        /// </summary>
        public PlayerControlEventHandler OnPlayEnding;
        public PlayerControlEventHandler OnReadEof;
        public PlayerControlEventHandler OnFileInvalid;
        public PlayerControlEventHandler OnSubtError;
        /// <summary>
        /// Created in the constructor with a back reference to this Player; every playback request
        /// goes through it.
        /// </summary>
        private AndroidMediaPlayer mediaSrc;

        private GameObject m_ScreenPlane = null;
        /// 曲面
        private GameObject m_ScreenCylinder = null;
        /// 180或者360的球形组件
        private GameObject m_ScreenSphere180 = null;
        private GameObject m_ScreenSphere360 = null;
        ///影院
        private GameObject m_ScreenCinema = null;

        /// <summary>
        /// Starts STOPED and changes only in Start, StartOnline, Stop, Pause and Resume, never from
        /// inside the media component here.
        /// </summary>
        private PlayerControllerStatus m_CurrentStatus;
        private ScreenMode m_CurrentScreen;
        private Video3DMode m_Video3DMode;

        private static Player _instance;

        /// <summary>
        /// 播放器构造
        /// 播放器播放文件内容的属性参数
        /// </summary>
        public Player()
        {
            mSourceName = null;
            m_ScreenPlane = null;
            m_ScreenCylinder = null;
            m_ScreenSphere180 = null;
            m_ScreenSphere360 = null;
            m_ScreenCinema = null;
            m_CurrentStatus = PlayerControllerStatus.STOPED;
            m_CurrentScreen = ScreenMode.PLANE;

            // Each construction adds a new scene object, so GetPlayerController is the way to get
            // the shared instance.
            GameObject go = new GameObject("[PLAYER]");
            mediaSrc = go.AddComponent<AndroidMediaPlayer>();
            mediaSrc.player = this;
        }

        /// <summary>
        /// 获取单体模式：中介体播放器控制
        /// </summary>
        /// <returns></returns>
        public static Player GetPlayerController()
        {
            // Never returns null: the first call builds the instance and later calls reuse it.
            if (_instance == null)
            {
                _instance = new Player();
            }
            return _instance;
        }

        /// <summary>
        /// 播放屏幕的初始化
        /// </summary>
        /// <param name="plane">平面播放屏</param>
        /// <param name="cylinder">曲面播放屏</param>
        /// <param name="sphere180">半球播放屏</param>
        /// <param name="sphere360">全球播放屏</param>
        /// <param name="cinema">影院播放屏</param>
        public void SetScreen(GameObject plane, GameObject cylinder, GameObject sphere180, GameObject sphere360, GameObject cinema)
        {
            m_ScreenPlane = plane;
            m_ScreenCylinder = cylinder;
            m_ScreenSphere180 = sphere180;
            m_ScreenSphere360 = sphere360;
            m_ScreenCinema = cinema;

            // The media component is given the same five surfaces, one per ScreenMode.
            mediaSrc.initPlayerScreen(m_ScreenPlane, m_ScreenCylinder, m_ScreenSphere180, m_ScreenSphere360, m_ScreenCinema);
        }

        /// <summary>
        /// 设置播放文件源（全路径名）
        /// </summary>
        /// <param name="source"></param>
        public void SetSource(string source)
        {
            mSourceName = source;
        }

        /// <summary>
        /// 获得当前节目播放文件信息（总时间长度、语音流、字幕流、视频流等等）
        /// </summary>
        /// <param name="info"></param>
        public bool GetInfo(out FileInfo info)
        {
            // Duration is filled first and both stream lists start empty, so getMediaInfo only
            // adds to them; on a false result info is null.
            FileInfo tempInfo;
            bool ret = true;
            {
                tempInfo = new FileInfo();
                tempInfo.fileTimeInMs = mediaSrc.GetDuration();
                tempInfo.audioStreams = new List<AudioInfo>();
                tempInfo.subtStreams = new List<SubtitleInfo>();
                ret = mediaSrc.getMediaInfo(tempInfo);
                if (ret)
                {
                    info = tempInfo;
                }
                else
                {
                    info = null;
                }
            }

            if (ret)
            {
                info = tempInfo;
            }
            else
            {
                info = null;
            }
            return ret;
        }

        /// <summary>
        /// 获得当前播放节目的时间
        /// </summary>
        /// <returns>播放位置的时间（单位：毫秒）</returns>
        public int GetCurrentTimeInMs()
        {
            return mediaSrc.GetCurPosition();
        }


        /// <summary>
        /// 播放 
        /// </summary>
        /// <param name="timeInMs">播放起始时间（单位：TimeSpec(秒 毫秒 纳秒)）</param>
        public void Start(int timeInMs)
        {
            // A second Start while playing or paused is logged and ignored, leaving the current
            // file running.
            if (m_CurrentStatus != PlayerControllerStatus.STOPED)
            {
                LogManager.Warn(" ------- Current status error--- " + m_CurrentStatus);
                return;
            }
            // Load and Play are both sent with a false final argument here, while StartOnline
            // sends Play true.
            mediaSrc.Load(mSourceName, false);
            mediaSrc.Play(timeInMs, false);
            m_CurrentStatus = PlayerControllerStatus.STARTED;
        }

        /// <summary>
        /// 在线播放 
        /// </summary>
        /// <param name="taskId">下载任务的id</param>
        public void StartOnline(int taskId)
        {
            if (m_CurrentStatus != PlayerControllerStatus.STOPED)
            {
                LogManager.Warn(" ------- Current status error--- " + m_CurrentStatus);
                return;
            }
            mediaSrc.Load(mSourceName, false);
            // Online play always starts at position 0 with the final argument true.
            mediaSrc.Play(0, true);
            m_CurrentStatus = PlayerControllerStatus.STARTED;
        }

        /// <summary>
        /// 停止播放
        /// </summary>
        public void Stop()
        {
            // Stopping when already stopped only logs, so calling Stop twice is harmless.
            if (m_CurrentStatus == PlayerControllerStatus.STOPED)
            {
                LogManager.Info(" --------- Current status error ");
                return;
            }
            mediaSrc.Stop();
            m_CurrentStatus = PlayerControllerStatus.STOPED;
        }

        /// <summary>
        /// 定位到播放时间点            
        /// </summary>
        /// <param name="timeInMs">定位时间点（单位：TimeSpec(秒 毫秒 纳秒)）</param>
        public void Seek(int timeInMs)
        {
            // Seeking is allowed while paused and does not change status.
            if (m_CurrentStatus == PlayerControllerStatus.STOPED)
            {
                LogManager.Info(" --------- Current status error ");
                return;
            }
            mediaSrc.SeekTo(timeInMs);
        }

        /// <summary>
        /// 暂停播放
        /// </summary>
        public void Pause()
        {
            // Only a playing source can be paused; repeated calls do nothing.
            if (m_CurrentStatus == PlayerControllerStatus.STARTED)
            {
                mediaSrc.Pause();
                m_CurrentStatus = PlayerControllerStatus.PAUSED;
            }
        }

        public PlayerControllerStatus GetCurrentStatus()
        {
            return m_CurrentStatus;
        }

        /// <summary>
        /// 暂停后继续播放
        /// </summary>
        public void Resume()
        {
            // Only a paused source is resumed; calling it while playing or stopped does nothing.
            if (m_CurrentStatus == PlayerControllerStatus.PAUSED)
            {
                mediaSrc.Resume();
                m_CurrentStatus = PlayerControllerStatus.STARTED;
            }
        }

        /// <summary>
        /// 设置播放音量
        /// </summary>
        /// <param name="value">播放音量（1-10）</param>
        public void SetVolume(int value)
        {
            // Scales by 255: 255 gives 1.0 and 128 gives about 0.502.
            mediaSrc.SetVolume(value / 255.0f);
        }

        /// <summary>
        /// 设置音轨
        /// </summary>
        /// <param name="track">音轨的id</param>
        public void SetTrack(int track)
        {
            if (m_CurrentStatus == PlayerControllerStatus.STOPED)
            {
                LogManager.Info(" --------- Current status error ");
                return;
            }
            mediaSrc.setTrack(track);
        }

        /// <summary>
        /// 设置字幕
        /// </summary>
        /// <param name="SubtIndex">字幕的id</param>
        public void SetSubt(int SubtIndex)
        {
            if (m_CurrentStatus == PlayerControllerStatus.STOPED)
            {
                LogManager.Info(" --------- Current status error ");
                return;
            }
            // Passes null as the code page; SetSubtWithCodePage passes a chosen one.
            mediaSrc.setSubtitle(SubtIndex, null);
        }

        public void SetSubtWithCodePage(int SubtIndex, string codePage)
        {
            if (m_CurrentStatus == PlayerControllerStatus.STOPED)
            {
                LogManager.Info(" --------- Current status error ");
                return;
            }
            mediaSrc.setSubtitle(SubtIndex, codePage);
        }

        /// <summary>
        ///  设置播放屏物体的位置
        /// </summary>
        public void SetVideoout(Vector3 position, Vector3 angle, int w)
        {

        }

        /// <summary>
        ///  设置播放屏物体的位置
        /// </summary>
        public void SetVideoout(Vector3 position, Vector3 angle, int w, int degrees)
        {

        }

        /// <summary>
        ///  设置播放屏物体的位置
        /// </summary>
        public void SetVideoout(Vector3 position)
        {


        }

        public ScreenMode GetCurrentScreenMode()
        {
            return m_CurrentScreen;
        }


        /// <summary>
        /// 设置播放屏类型 plane|cylinder|sphere180|sphere360|cinema
        /// </summary>
        /// <param name="mode"></param>
        public void SetScreenMode(ScreenMode mode)
        {
            // The enum's integer value is used as the material index, and the mode is stored for
            // GetCurrentScreenMode.
            m_CurrentScreen = mode;
            mediaSrc.setTargetMaterial((int)mode);
        }

        /// <summary>
        /// Set the media 3d play mode. Default is NONE.
        /// </summary>
        /// <param name="mode">Video3DMode type</param>
        public void Set3DMode(Video3DMode mode)
        {
            // Stored so Get3DMode and the play history can read it back.
            m_Video3DMode = mode;
            mediaSrc.set3DMode((int)mode);
        }

        public Video3DMode Get3DMode()
        {
            return m_Video3DMode;
        }

        public void SetEyeSwap(bool enable)
        {
            mediaSrc.SetEyeSwap(enable);
        }

        public void setPanelAvailable(bool value)
        {
            mediaSrc.setPanelAvailable(value);
        }

        /// <summary>
        /// 调节亮度值 （set the brightness）
        /// </summary>
        /// <param name="value">亮度值 0-100</param>
        public void SetBrightness(int value)
        {
            // Recentres 0 to 100 onto -0.5 to 0.5: 50 gives 0, 75 gives 0.25, 0 gives -0.5.
            mediaSrc.setBrightness((value - 50) / 100.0f);
        }

        /// <summary>
        /// 调节色度值
        /// </summary>
        /// <param name="value">色度值 0-100</param>
        public void SetChromaticity(int value)
        {
            // Same mapping as brightness, sent to setSaturation.
            mediaSrc.setSaturation((value - 50) / 100.0f);
        }

        /// <summary>
        /// 调节对比度值
        /// </summary>
        /// <param name="value">对比度值 0-100</param>
        public void SetContrast(int value)
        {
            // Same 0 to 100 onto -0.5 to 0.5 mapping as brightness.
            mediaSrc.setContrast((value - 50) / 100.0f);
        }

        /// <summary>
        /// 超采样设置
        /// </summary>
        /// <param name="rate">值 0 , 1.5f , 2.0f , 2.5f , 3.0f</param>
        public void SetSuperSample(float rate)
        {
            // The rate goes to SimpleJsonWrapper, not to the media component.
            SimpleJsonWrapper.UpdateSuperSampling(rate);
        }

        /// <summary>
        /// 调节视频宽高比
        /// </summary>
        /// <param name="mode"></param>
        public void SetAspectRate(AspectMode mode)
        {
        }


        /// <summary>
        /// 设置声道与扬声器关系
        /// </summary>
        /// <param name="speaker"></param>
        public void SetChannelSpeaker(GameObject speaker, int index)
        {
        }

        public void SetAudioSpeaker(GameObject speakers, int channelNum)
        {
        }
    }

}
