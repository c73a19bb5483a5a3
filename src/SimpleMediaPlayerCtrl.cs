/*
 * Holds inspector settings, state and error enumerations, and ready/end callback slots for a media
 * player component; it has no behavior of its own.
 */
using UnityEngine;
using VrPlayer.PlayController;

public class SimpleMediaPlayerCtrl : MonoBehaviour {

	public Player player;

	public enum MEDIAPLAYER_ERROR
	{
		MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
		MEDIA_ERROR_IO = -1004,
		MEDIA_ERROR_MALFORMED = -1007,
		MEDIA_ERROR_TIMED_OUT = -110,
		MEDIA_ERROR_UNSUPPORTED = -1010,
		MEDIA_ERROR_SERVER_DIED = 100,
		MEDIA_ERROR_UNKNOWN = 1,
		
	};
	
	/// <summary>
	/// Values count up from 0 in declaration order, so END is 2 and ERROR is 7; inserting a member
	/// renumbers every member after it.
	/// </summary>
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY = 0,
		READY,
        END,
		PLAYING ,
		PAUSED ,
		STOPPED ,
		LOADING ,
		ERROR 
	};
	
	public enum MediaErrCode 
    {
        MEDIACODEC_NOERROR = 0,

        MEDIACODEC_FILE_INVALID = 1,
        MEIDACODEC_FORMAT_ERROR = 2,
        MEIDACODEC_PLAY_EOF = 3,
        MEDIACODEC_FILE_READ_EOF = 4,
        MEDIACODEC_SUBTITLE_ERROR = 5
    }

	public string m_strFileName;
	public bool m_bAutoPlay = true;
	public bool m_bSupportRockchip = true;
	public bool m_bFullScreen;

	public delegate void VideoReady();
	public VideoReady OnReady;
	public delegate void VideoEnd();
	public VideoEnd OnEnd;

	/// <summary>
	/// Each name pairs a source axis with a target axis.
	/// </summary>
	public enum MEDIA_SCALE
	{
		SCALE_X_TO_Y = 0,
		SCALE_X_TO_Z,
		SCALE_Y_TO_X,
		SCALE_Y_TO_Z,
		SCALE_Z_TO_X,
		SCALE_Z_TO_Y,

	};

	public MEDIA_SCALE m_ScaleValue;

	public GameObject m_objResize;
	public bool m_bLoop = false;
}
