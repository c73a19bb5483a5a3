/*
 * Declares playback state, loop and aspect choices, stream kinds, and the structs that carry
 * video, audio and subtitle stream details from native code. VideoInfo, AudioInfo and SubtitleInfo
 * use sequential layout with fixed-size inline strings, so their field order and buffer sizes must
 * stay as they are for the native data to land in the right fields.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
namespace VrPlayer.PlayController
{
    public delegate void PlayerControlEventHandler();

    
    /// <summary>
    /// 播放器控制器
    /// </summary>
    public enum PlayController_Status
    {
        ControllerStop,
        ControllerPlay,
        ControllerPause,
    }

    /// <summary>
    /// 播发器循环方式
    /// </summary>
    public enum PlayController_Loop
    {
        None,
        Single,
        Order,
    }

    /// <summary>
    /// 影像比例
    /// </summary>
    public enum AspectMode
    {
        ASPECE_AUTO,
        ASPECE_4_3,
        ASPECE_16_9,
        ASPECE_22_1,
        ASPECE_1_1,
    }

	/// <summary>
	/// 片源加载状态
	/// </summary>
	public enum MediaLoadStatus{
		stop,
		load,
		analyse,
	}

	/// <summary>
	/// 播放器状态
	/// </summary>
	public enum PlayerControllerStatus{
		/// <summary>
		/// Ordinals differ from PlayController_Status: ControllerPlay is 1 but PAUSED is 1 here, so
		/// converting between the two by integer cast maps play to paused.
		/// </summary>
		STOPED,
		PAUSED,
		STARTED,
	}

	// 注意!每次增加流的个数，修改这里的值！重新生成dll
	enum StreamType
	{
		STREAM_VIDEO = 0,
		STREAM_AUDIO,
		STREAM_DATA,
		STREAM_SUBT,
	}

    /// <summary>
    /// 比例
    /// </summary>
    public struct Ratio
    {
        /// <summary>
        /// Display ratio as numerator over denominator, e.g. 16 and 9 for 16:9.
        /// </summary>
        public int ratio_num;
        public int ratio_dem;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct VideoInfo
    {
        /// <summary>
        /// ByValTStr with SizeConst 32 marshals the string as an inline 32-character buffer that
        /// includes the terminator, so at most 31 characters come through and longer names are cut.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string codecName;
        public uint width;
        public uint height;
        public int bitrate;              //码率
        public float fps;
        public Ratio displayRatio;      //显示比例
        public int i3dmode;	           //视频3d类型
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AudioInfo
    {
        public int streamIndex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string codecName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string language;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string title;
        public int sampleRate;          //采样率
        public int bitRate;             //码率
        public int channelNum;          //通道数
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string channelLayout;    //通道布局
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SubtitleInfo
    {
        public int streamIndex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string codecName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string language;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string title;
        public int type;            //0 图片字幕 1文字字幕
    }

    public enum Video3DMode
    {
        NONE,
        LEFT_RIGHT,
        TOP_BOTTOM,
    }

    // 影像分辨率
    public enum VideoResolution
    {
        /// <summary>
        /// Ordered from highest to lowest, so Resolution_4K is 0 and Resolution_480 is 4.
        /// </summary>
        Resolution_4K,
        Resolution_2K,
        Resolution_1080,
        Resolution_720,
        Resolution_480,
    }

    // 屏幕模式
    public enum ScreenMode
    {
        PLANE,
        CYLINDER,
        SPHERE_180,
        SPHERE_360,
        CINEMA,
    }
}
