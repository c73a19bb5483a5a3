/*
 * Plays a video through a Java player object reached over Unity's Android bridge and shows its
 * frames on one of five registered screen meshes. Start builds the Java player and issues the
 * first native render events. Update then polls the player every frame: when it first reports
 * ready, Update creates a RenderTexture of the video's size, hands its GL texture to the native
 * plugin and reads the stream metadata; after that it tracks position and status and raises
 * player.OnPlayEnding. initPlayerScreen must run before the video becomes ready, because Update
 * and the 3D-mode helpers index the renderer arrays it fills. In 3D modes the texture is split by
 * UV scale and offset between a screen and its "ExtScreen" child, and each half goes on its own
 * layer.
 */
using VrPlayer.Library;
using VrPlayer.PlayController;


using System;
using System.Timers;
using System.Collections;
using System.Runtime.InteropServices;
using System.Collections.Generic;


using UnityEngine;


public class AndroidMediaPlayer : MonoBehaviour
{

    private enum MEDIAPLAYER_STATE
    {
        NOT_READY = 0,
        READY = 1,
        END = 2,
        PLAYING = 3,
        PAUSED = 4,
        STOPPED = 5,
        LOADING = 6,
        ERROR = 7

    }

    /// <summary>
    /// These values are compared with the integer returned by the Java "GetStatus" call; in the
    /// shown code, only IDLE and ENDED are tested, and only for the end-of-play callback in Update.
    /// </summary>
    private const int STATE_IDLE = 1;
    private const int STATE_BUFFERING = 2;
    private const int STATE_READY = 3;
    private const int STATE_ENDED = 4;


    /// <summary>
    /// Receives the OnPlayEnding callback; it may be left null, because Update checks it before
    /// calling.
    /// </summary>
    public Player player;


    /// <summary>
    /// Set by Load and read by Play, so Load must come first for Play to open the intended file.
    /// </summary>
    public string m_strFileName;


    /// <summary>
    /// Read once from the Java player at readiness; these sizes set the render texture, the
    /// subtitle texture and the VideoInfo.
    /// </summary>
    private int mWidth;
    private int mHeight;
    /// <summary>
    /// The native plugin draws video frames into this texture. It is destroyed and recreated every
    /// time a newly readied video is set up.
    /// </summary>
    private RenderTexture renderTex;


    private AndroidJavaObject mActivity;
    /// <summary>
    /// Created in Start. Play, Stop, Pause, Resume, SeekTo, setTrack and setSubtitle call it
    /// without a null check, so they depend on Start having run. SetVolume alone checks it and
    /// stores the value for Start to apply.
    /// </summary>
    private AndroidJavaObject mNativePlayer;

    /// <summary>
    /// Index 0 to 4 into every screen array, in initPlayerScreen's parameter order: plane,
    /// cylinder, sphere180, sphere360, cinema.
    /// </summary>
    private int m_curScreenMode;

    /// <summary>
    /// m_3DMode is the requested mode from set3DMode, and m_cur3Dmode is the one last applied;
    /// Update reapplies only when they differ.
    /// </summary>
    private int m_3DMode;

    private int m_cur3Dmode;

    private int m_trackId;

    /// <summary>
    /// Filled once at readiness. m_subtInfo stays null when the file has no subtitle streams, and
    /// that null decides whether a subtitle texture is created and bound.
    /// </summary>
    private AudioInfo[] m_audioInfo;
    private SubtitleInfo[] m_subtInfo;
    private VideoInfo m_videoInfo;

    /// <summary>
    /// Zero-filled texture made by initPlayerScreen; it stands in on the subtitle layer when there
    /// are no subtitles and on both layers after Stop.
    /// </summary>
    private Texture2D m_BlankTexture;

    /// <summary>
    /// Set by SetEyeSwap and setPanelAvailable; processMeterialsDisplay reads them to pick layers
    /// and visibility.
    /// </summary>
    private bool mEyeSwapEnable;
    private bool mPanelAvailable;

    /// <summary>
    /// Raised by setTargetMaterial so Update rebinds textures on the new screen even when the 3D
    /// mode is unchanged.
    /// </summary>
    private bool m_MaterialChange = false;


    /// <summary>
    /// Position and duration are cached from the Java player so GetCurPosition and GetDuration cost
    /// no bridge call; Stop zeroes both.
    /// </summary>
    private int m_iCurrentSeekPosition;
    private int m_iDuration;
    /// <summary>
    /// Holds the previous polled status so OnPlayEnding fires on each change into ENDED or IDLE,
    /// not every frame. Example: statuses 3,3,4,4,1 fire it at the first 4 and again at the 1.
    /// Because it starts at 0, a first poll of IDLE also fires it.
    /// </summary>
    private int m_iLastState;
    private float m_fVolume = 1.0f;



    /// <summary>
    /// Five slots indexed by screen mode. Target holds the screen object and Ext its child named
    /// "ExtScreen", which carries the second half of a 3D frame; the renderers are cached alongside
    /// them.
    /// </summary>
    private GameObject[] m_TargetMaterial = new GameObject[5];
    private GameObject[] m_ExtMaterial = new GameObject[5];

    private Renderer[] m_TargetRenderer = new Renderer[5];
    private Renderer[] m_ExtRenderer = new Renderer[5];

    /// <summary>
    /// Material indices on each screen renderer: slot 0 carries video and slot 1 subtitles, so
    /// every registered renderer needs at least two materials.
    /// </summary>
    const int VideoLayer = 0;
    const int SubtLayer = 1;


    /// <summary>
    /// Layers given to the target and ext screens in 3D without a panel; SetEyeSwap exchanges the
    /// two numbers.
    /// </summary>
    int leftLayer = 9;
    int rightLayer = 10;



    public GameObject subtobj;
    /// <summary>
    /// Same size as the video; its native pointer is passed to the Java player, which fills it with
    /// subtitle images.
    /// </summary>
    private Texture2D subtTexture;



    /// <summary>
    /// Set when the readiness setup in Update has finished and cleared by Stop, so the next ready
    /// video is set up again. It gates the end-of-frame plugin event and getMediaInfo.
    /// </summary>
    bool initlized;



    [DllImport("native_media")]
    private static extern int logtest();
    [DllImport("native_media")]
    private static extern uint GenTexturePtr(int width, int height);
    [DllImport("native_media")]
    private static extern uint ModifyTexture(uint textureId, byte[] data, int width, int height);

    /// <summary>
    /// Returns the native callback that GL.IssuePluginEvent runs on the render thread with an event
    /// id; this class issues ids 1 and 2 in Start, 3 after FBO setup, 4 in Stop and 5 at every
    /// frame end while initialized.
    /// </summary>
    [DllImport("native_media")]
    private static extern IntPtr GetRenderEventFunc();

    [DllImport("native_media")]
    private static extern void NativeSetupGraphics(int width, int height);
    [DllImport("native_media")]
    private static extern void NativeRenderFrame();
    [DllImport("native_media")]
    private static extern void NativeSetupTexture();

    /// <summary>
    /// Takes the GL texture name of renderTex plus its size; it is called from the main thread, and
    /// event 3 follows it on the render thread.
    /// </summary>
    [DllImport("native_media")]
    private static extern void NativeSetupFBO(int textureId, int width, int height);



    /// <summary>
    /// 720 * 480 * 4 = 1,382,400 zero bytes, which is exactly one ARGB32 frame for the blank
    /// texture.
    /// </summary>
    private byte[] BlankData;


    private const string dllName = "native_media";
    /// <summary>
    /// Gets the current activity from UnityPlayer's static field and builds the Java player with
    /// it. Passing the stored volume here means a SetVolume call made before Start still takes
    /// effect.
    /// </summary>
    void Start()
    {
        print("=========================Unity start======================");
        var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activityObj = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        mNativePlayer = new AndroidJavaObject("com.alnelix.mediaplayeradapter.NativePlayer", new object[] { activityObj });


        print("view width = " + Screen.width + " height = " + Screen.height);
        print("Native player obj = " + mNativePlayer);
        mNativePlayer.Call("SetScreen", Screen.width, Screen.height);
        mNativePlayer.Call("SetVolume", m_fVolume);



        GL.IssuePluginEvent(GetRenderEventFunc(), 1); // Setup native graphics
        GL.IssuePluginEvent(GetRenderEventFunc(), 2);




        mActivity = activityObj;
        // Started by name, so the coroutine keeps running for the lifetime of this component.
        StartCoroutine("CallPluginAtEndOfFrames");



    }

    /// <summary>
    /// Does nothing until the Java player reports ready. The setup block then runs once per
    /// readiness, and the polling below runs on every ready frame.
    /// </summary>
    void Update()
    {
        if (mNativePlayer.Call<int>("GetReady") == 1)
        {
            if ((initlized == false))
            {
                mWidth = mNativePlayer.Call<int>("GetWidth");
                mHeight = mNativePlayer.Call<int>("GetHeight");
                m_iDuration = mNativePlayer.Call<int>("GetDuration");
                print("video have ready, width=" + mWidth + " height=" + mHeight + "  Duration=" + m_iDuration);

                // Releases the previous video's texture before a new one of possibly different
                // size replaces it.
                if (null != renderTex)
                    Destroy(renderTex);




                // Create() allocates the GPU texture now, so GetNativeTexturePtr below returns a
                // real texture rather than one that does not exist yet.
                renderTex = new RenderTexture(mWidth, mHeight, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
                renderTex.Create();
                print("create renderTexture...");


                // Under OpenGL ES the native pointer holds the GL texture name, so narrowing it to
                // int keeps the id the plugin needs.
                int texid = (int)renderTex.GetNativeTexturePtr();
                NativeSetupFBO(texid, mWidth, mHeight);



                GL.IssuePluginEvent(GetRenderEventFunc(), 3);
                // The video is bound on the current screen before the mode is applied, and
                // m_cur3Dmode is synced so the change check below does not run it again next
                // frame.
                m_TargetRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = renderTex;
                m_cur3Dmode = m_3DMode;
                process3Dmode(m_3DMode);
                processMeterialsDisplay();


                AndroidJavaObject mediaInfo = mNativePlayer.Call<AndroidJavaObject>("getMediaInfo");
                if (null != mediaInfo)
                {
                    // The second argument picks the stream type, 0 for audio and 1 for subtitles.
                    // Example: with two audio tracks the array has length 2 and is filled from
                    // getFormat(0,0) and getFormat(0,1); an entry whose format is null keeps its
                    // default values.
                    int num = mediaInfo.Call<int>("getStramNum", 0);

                    // Unlike the subtitle array, this is allocated even when num is 0, giving an
                    // empty array rather than null.
                    m_audioInfo = new AudioInfo[num];
                    for (int i = 0; i < num; i++)
                    {
                        AndroidJavaObject format = mediaInfo.Call<AndroidJavaObject>("getFormat", 0, i);
                        if (null != format)
                        {
                            m_audioInfo[i].language = format.Get<string>("language");
                            m_audioInfo[i].title = format.Get<string>("title");
                            m_audioInfo[i].sampleRate = format.Get<int>("sampleRate");
                            m_audioInfo[i].channelNum = format.Get<int>("channelCount");
                            m_audioInfo[i].codecName = format.Get<string>("sampleMimeType");
                            m_audioInfo[i].streamIndex = i;
                        }
                    }

                    num = mediaInfo.Call<int>("getStramNum", 1);

                    // With no subtitle streams m_subtInfo stays null; Stop already reset it, so
                    // nothing is left over from an earlier file.
                    if (num > 0)
                    {
                        m_subtInfo = new SubtitleInfo[num];
                        for (int i = 0; i < num; i++)
                        {
                            AndroidJavaObject format = mediaInfo.Call<AndroidJavaObject>("getFormat", 1, i);
                            if (null != format)
                            {
                                m_subtInfo[i].language = format.Get<string>("language");
                                m_subtInfo[i].title = format.Get<string>("title");
                                m_subtInfo[i].codecName = format.Get<string>("sampleMimeType");
                                m_subtInfo[i].streamIndex = i;
                            }
                        }
                    }


                }
                m_videoInfo = new VideoInfo();
                m_videoInfo.width = (uint)mWidth;
                m_videoInfo.height = (uint)mHeight;
                // The ratio is the raw size, not reduced: a 1920x1080 video is stored as
                // 1920/1080.
                m_videoInfo.displayRatio.ratio_num = mWidth;
                m_videoInfo.displayRatio.ratio_dem = mHeight;


                if (null != m_subtInfo)
                {
                    LogManager.Info("new subtitle texture.....");


                    if (null != subtTexture)
                        Destroy(subtTexture);
                    // Apply uploads the texture so it exists on the GPU before its pointer goes to
                    // the Java side as a long.
                    subtTexture = new Texture2D(mWidth, mHeight, TextureFormat.ARGB32, false);
                    subtTexture.Apply();

                    mNativePlayer.Call("SetSubtitleTexture", (long)subtTexture.GetNativeTexturePtr());
                    m_TargetRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = subtTexture;
                }
                else
                {
                    m_TargetRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = m_BlankTexture;
                }


                initlized = true;
            }

            // Polled every ready frame, including after playback has ended.
            m_iCurrentSeekPosition = mNativePlayer.Call<int>("GetCurrentPos");

            int iModleState = mNativePlayer.Call<int>("GetStatus");
            //callback playend
            {

                // Fires on entering ENDED or IDLE from any other status; the inequality with
                // m_iLastState stops it repeating while the status holds.
                if (((iModleState == STATE_ENDED) || (iModleState == STATE_IDLE)) && (iModleState != m_iLastState))
                {
                    if ((player != null) && (null != player.OnPlayEnding))
                    {
                        player.OnPlayEnding();
                    }


                }
                m_iLastState = iModleState;
            }

            // A screen switch clears the textures on the old screen and leaves the new one
            // unbound, so both textures are rebound on the current screen before the mode is
            // reapplied.
            if ((m_3DMode != m_cur3Dmode) || m_MaterialChange)
            {

                m_cur3Dmode = m_3DMode;

                LogManager.Info("change  m_curScreenMode =  " + m_curScreenMode + " 3dmode = " + m_3DMode);
                m_TargetRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = renderTex;
                if (null != m_subtInfo && null != subtTexture)
                {
                    m_TargetRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = subtTexture;
                }
                else
                {
                    m_TargetRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = m_BlankTexture;
                }


                // Cleared before applying, so the block runs only once per change.
                m_MaterialChange = false;
                process3Dmode(m_cur3Dmode);
                processMeterialsDisplay();

            }



        }



    }

    /// <summary>
    /// Sets visibility and layers for the current screen; the LEFT_RIGHT and TOP_BOTTOM branches
    /// are identical. Without a panel, the ext screen is shown and the two get leftLayer and
    /// rightLayer. With a panel and eye swap, the ext goes to layer 0 and both are shown. With a
    /// panel and no swap, nothing is changed here. NONE hides the ext and puts the target on layer
    /// 0.
    /// </summary>
    void processMeterialsDisplay()
    {
        if (m_3DMode == (int)Video3DMode.LEFT_RIGHT) //HSBS
        {

            if (!mPanelAvailable)
            {
                m_ExtMaterial[m_curScreenMode].SetActive(true);

                m_TargetMaterial[m_curScreenMode].layer = leftLayer;
                m_ExtMaterial[m_curScreenMode].layer = rightLayer;
            }
            else if (mEyeSwapEnable)
            {

                m_ExtMaterial[m_curScreenMode].layer = 0;


                m_TargetMaterial[m_curScreenMode].SetActive(true);
                m_ExtMaterial[m_curScreenMode].SetActive(true);
            }

        }
        else if (m_3DMode == (int)Video3DMode.TOP_BOTTOM)
        {

            if (!mPanelAvailable)
            {
                m_ExtMaterial[m_curScreenMode].SetActive(true);


                m_TargetMaterial[m_curScreenMode].layer = leftLayer;
                m_ExtMaterial[m_curScreenMode].layer = rightLayer;
            }
            else if (mEyeSwapEnable)
            {
                m_ExtMaterial[m_curScreenMode].layer = 0;


                m_TargetMaterial[m_curScreenMode].SetActive(true);
                m_ExtMaterial[m_curScreenMode].SetActive(true);
            }


        }
        else if (m_3DMode == (int)Video3DMode.NONE)
        {
            print("processMeterialsDisplay .........");
            m_ExtMaterial[m_curScreenMode].SetActive(false);
            m_TargetMaterial[m_curScreenMode].layer = 0;

        }
    }

    /// <summary>
    /// The cylinder screen uses its own offsets and returns early. For other screens, a scale of
    /// 0.5 halves the sampled range. In LEFT_RIGHT the target keeps its existing offset (u 0 to 0.5
    /// when that offset is zero), and the ext gets offset 0.5, covering u 0.5 to 1. TOP_BOTTOM does
    /// the same along v.
    /// </summary>
    void process3Dmode(int mode)
    {

        if (m_curScreenMode == (int)ScreenMode.CYLINDER)
        {
            process3DmodeCylinder(mode);

            return;
        }

        if (mode == (int)Video3DMode.LEFT_RIGHT)
        {
            // left right 

            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(0.5f, 1.0f));

            // The ext screen shares the same render texture and only samples a different half.
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = renderTex;
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].SetTextureOffset("_MainTex", new Vector2(0.5f, 0.0f));
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(0.5f, 1.0f));

            //subtitle

            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(0.5f, 1.0f));

            if (null != m_subtInfo && null != subtTexture)
            {
                m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = subtTexture;
            }
            else
            {
                m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = m_BlankTexture;
            }


            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].SetTextureOffset("_MainTex", new Vector2(0.5f, 0.0f));
            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(0.5f, 1.0f));



        }
        else if (mode == (int)Video3DMode.TOP_BOTTOM)
        {
            // top down

            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(1f, 0.5f));

            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = renderTex;
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].SetTextureOffset("_MainTex", new Vector2(0.0f, 0.5f));
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(1f, 0.5f));



            //subtitle

            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(1f, 0.5f));

            if (null != m_subtInfo && null != subtTexture)
            {
                m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = subtTexture;
            }
            else
            {
                m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = m_BlankTexture;
            }


            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].SetTextureOffset("_MainTex", new Vector2(0.0f, 0.5f));
            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(1f, 0.5f));


        }
        else if (mode == (int)Video3DMode.NONE)
        {
            //2d
            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(1f, 1f));
            // 2D mode samples the full texture on the target and unbinds the ext, which
            // processMeterialsDisplay hides.
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = null;



            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(1f, 1f));
            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = null;

        }





    }

    /// <summary>
    /// Applies the same half-texture splits as process3Dmode but sets every offset explicitly,
    /// including the target's. Each branch sets both the video and the subtitle materials of the
    /// target and ext screens.
    /// </summary>
    void process3DmodeCylinder(int mode)
    {
        if (mode == (int)Video3DMode.LEFT_RIGHT)
        {
            // left right 
            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureOffset("_MainTex", new Vector2(-5.5f, 0.0f));
            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(0.5f, 1.0f));


            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = renderTex;
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].SetTextureOffset("_MainTex", new Vector2(-5.0f, 0.0f));
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(0.5f, 1.0f));


            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(0.5f, 1.0f));

            if (null != m_subtInfo && null != subtTexture)
            {
                m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = subtTexture;
            }
            else
            {
                m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = m_BlankTexture;
            }

            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureOffset("_MainTex", new Vector2(0.5f, 0.0f));
            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(0.5f, 1.0f));

        }
        else if (mode == (int)Video3DMode.TOP_BOTTOM)
        {
            // top down


            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureOffset("_MainTex", new Vector2(-11.0f, 0.0f));
            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(1f, 0.5f));
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = renderTex;
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].SetTextureOffset("_MainTex", new Vector2(-11.0f, 0.5f));
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(1f, 0.5f));



            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(1f, 0.5f));

            if (null != m_subtInfo && null != subtTexture)
            {
                m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = subtTexture;
            }
            else
            {
                m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = m_BlankTexture;
            }
            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].SetTextureOffset("_MainTex", new Vector2(0.0f, 0.5f));
            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(1f, 0.5f));

        }
        else if (mode == (int)Video3DMode.NONE)
        {
            //2d
            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureOffset("_MainTex", new Vector2(-11.0f, 0.0f));
            m_TargetRenderer[m_curScreenMode].materials[VideoLayer].SetTextureScale("_MainTex", new Vector2(1f, 1f));
            m_ExtRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = null;

            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureOffset("_MainTex", new Vector2(0.0f, 0.0f));
            m_TargetRenderer[m_curScreenMode].materials[SubtLayer].SetTextureScale("_MainTex", new Vector2(1f, 1f));
            m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = null;
        }





    }


    /// <summary>
    /// WaitForEndOfFrame runs the event after Unity has finished rendering the frame. Because of
    /// the initlized check, event 5 is never sent before the FBO setup or after Stop.
    /// </summary>
    IEnumerator CallPluginAtEndOfFrames()
    {
        while (true)
        {
            // Wait until all frame rendering is done
            yield return new WaitForEndOfFrame();

            if (initlized == true)
                GL.IssuePluginEvent(GetRenderEventFunc(), 5);
        }



    }






    public void Play(int iSeek, bool isOnline)
    {
        // Starts the stored file at position iSeek; the position only shows in GetCurPosition
        // after the next Update poll.
        mNativePlayer.Call("PlayVideo", m_strFileName, iSeek);
    }

    /// <summary>
    /// Blanks both layers on both halves of the current screen first, so the last frame is not left
    /// showing. Resetting initlized and the cached info makes the next ready video go through the
    /// full setup again, including a new render texture.
    /// </summary>
    public void Stop()
    {

        m_TargetRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = m_BlankTexture;
        m_ExtRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = m_BlankTexture;



        m_TargetRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = m_BlankTexture;
        m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = m_BlankTexture;




        mNativePlayer.Call("StopVideo");


        print("call StopVideo...................");


        m_subtInfo = null;
        m_audioInfo = null;

        m_iCurrentSeekPosition = 0;

        m_iDuration = 0;

        initlized = false;


        GL.IssuePluginEvent(GetRenderEventFunc(), 4);
    }

    public void Pause()
    {
        mNativePlayer.Call("Pause");
    }

    public void Resume()
    {
        mNativePlayer.Call("Replay");
    }

    /// <summary>
    /// Only records the name; playback begins when Play is called.
    /// </summary>
    public void Load(string strFileName, Boolean loadFile)
    {
        m_strFileName = strFileName;
        if (loadFile == true)
        {

        }
    }


    /// <summary>
    /// Stored even before Start so that Start can apply it to the new Java player.
    /// </summary>
    public void SetVolume(float fVolume)
    {
        m_fVolume = fVolume;
        if (null != mNativePlayer)
            mNativePlayer.Call("SetVolume", fVolume);
    }

    public int GetCurPosition()
    {
        return m_iCurrentSeekPosition;
    }

    public void SeekTo(int iSeek)
    {
        // The cached position is not touched here; it updates on the next Update poll.
        mNativePlayer.Call("Seek", iSeek);
    }

    public void setTrack(int track)
    {
        LogManager.Info("setTrack " + track);
        m_trackId = track;
        mNativePlayer.Call("SetAudioTrack", track);
    }

    public void setSubtitle(int index, string codepage)
    {
        LogManager.Info("set subtitle " + index);

        // Ignored when no subtitle streams were found, so the Java player is never asked for a
        // subtitle track it does not have.
        if (null != m_subtInfo)
        {
            mNativePlayer.Call("SetSubtTrack", index);
        }
    }

    /// <summary>
    /// Only records the request; Update applies it on the next ready frame, so a mode set before
    /// readiness is used by the setup.
    /// </summary>
    public void set3DMode(int mode)
    {
        LogManager.Info("set3DMode =" + mode);
        m_3DMode = mode;
    }

    public int GetDuration()
    {
        return m_iDuration;
    }

    /// <summary>
    /// Fills slots 0 to 4 in parameter order; a null argument leaves its slot empty. Among direct
    /// children only, one named exactly "ExtScreen" becomes the ext screen, and the last such child
    /// wins. Each call also recreates the blank texture.
    /// </summary>
    public void initPlayerScreen(GameObject plane, GameObject cylinder, GameObject sphere180, GameObject sphere360, GameObject cinema)
    {


        if (null != plane)
        {
            m_TargetMaterial[0] = plane;
            m_TargetRenderer[0] = plane.GetComponent<Renderer>();

            LogManager.Info("................ m_TargetMaterial = " + m_TargetMaterial[0] + "  render = " + m_TargetRenderer[0]);


            Transform tr = plane.transform;
            foreach (Transform child in tr)
            {
                if (child.gameObject.name.Equals("ExtScreen"))
                {
                    m_ExtMaterial[0] = child.gameObject;
                    m_ExtRenderer[0] = m_ExtMaterial[0].GetComponent<Renderer>();
                    LogManager.Info("ExtScreen gameobject name =" + child.gameObject.name);
                }
            }
        }


        if (null != cylinder)
        {
            m_TargetMaterial[1] = cylinder;

            m_TargetRenderer[1] = cylinder.GetComponent<Renderer>();

            Transform tr = cylinder.transform;
            LogManager.Info(" m_TargetMaterial 1 = " + m_TargetMaterial[1]);
            foreach (Transform child in tr)
            {
                if (child.gameObject.name.Equals("ExtScreen"))
                {
                    m_ExtMaterial[1] = child.gameObject;
                    m_ExtRenderer[1] = m_ExtMaterial[1].GetComponent<Renderer>();

                    LogManager.Info("cylinder ExtScreen gameobject name =" + child.gameObject.name);
                }
            }
        }



        if (null != sphere180)
        {
            m_TargetMaterial[2] = sphere180;

            m_TargetRenderer[2] = sphere180.GetComponent<Renderer>();

            Transform tr = sphere180.transform;
            foreach (Transform child in tr)
            {
                if (child.gameObject.name.Equals("ExtScreen"))
                {
                    m_ExtMaterial[2] = child.gameObject;
                    m_ExtRenderer[2] = m_ExtMaterial[2].GetComponent<Renderer>();

                    LogManager.Info("ExtScreen gameobject name =" + child.gameObject.name);
                }
            }
        }



        if (null != sphere360)
        {
            m_TargetMaterial[3] = sphere360;

            m_TargetRenderer[3] = sphere360.GetComponent<Renderer>();

            Transform tr = sphere360.transform;
            foreach (Transform child in tr)
            {
                if (child.gameObject.name.Equals("ExtScreen"))
                {
                    m_ExtMaterial[3] = child.gameObject;
                    m_ExtRenderer[3] = m_ExtMaterial[3].GetComponent<Renderer>();

                    LogManager.Info("ExtScreen gameobject name =" + child.gameObject.name);
                }
            }
        }


        if (null != cinema)
        {
            m_TargetMaterial[4] = cinema;

            m_TargetRenderer[4] = cinema.GetComponent<Renderer>();

            Transform tr = cinema.transform;
            foreach (Transform child in tr)
            {
                if (child.gameObject.name.Equals("ExtScreen"))
                {
                    m_ExtMaterial[4] = child.gameObject;
                    m_ExtRenderer[4] = m_ExtMaterial[4].GetComponent<Renderer>();

                    LogManager.Info("ExtScreen gameobject name =" + child.gameObject.name);
                }
            }
        }

        // The 720x480 ARGB32 size matches BlankData's byte count, which LoadRawTextureData needs.
        m_BlankTexture = new Texture2D(720, 480, TextureFormat.ARGB32, false);

        BlankData = new byte[720 * 480 * 4];

        m_BlankTexture.LoadRawTextureData(BlankData);
        m_BlankTexture.Apply();




    }

    public void setTargetMaterial(int screenMode)
    {




        // Selecting the current mode again returns early, so no textures are cleared and no rebind
        // is requested.
        if (m_curScreenMode == screenMode)
            return;


        // Clears every texture on the old screen so it stops showing video once the current index
        // moves away.
        m_TargetRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = null;
        m_ExtRenderer[m_curScreenMode].materials[VideoLayer].mainTexture = null;



        m_TargetRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = null;
        m_ExtRenderer[m_curScreenMode].materials[SubtLayer].mainTexture = null;



        m_curScreenMode = screenMode;
        m_MaterialChange = true;
    }

    /// <summary>
    /// Layers are changed only when the applied mode is 3D; the flag is stored either way. With a
    /// panel and no swap, the target goes to layer 0 and the ext is hidden. With swap, the ext goes
    /// to layer 0 and the target to layer 11. Without a panel, both are shown on leftLayer and
    /// rightLayer.
    /// </summary>
    public void setPanelAvailable(bool available)
    {
        LogManager.Info("setPanelAvailable: " + available + " mEyeSwapEnable = " + mEyeSwapEnable);
        if (m_cur3Dmode != (int)Video3DMode.NONE)
        {

            if (available)
            {

                if (!mEyeSwapEnable)
                {
                    m_TargetMaterial[m_curScreenMode].layer = 0;
                    m_ExtMaterial[m_curScreenMode].SetActive(false);
                }
                else
                {
                    m_ExtMaterial[m_curScreenMode].layer = 0;
                    m_ExtMaterial[m_curScreenMode].SetActive(true);
                    m_TargetMaterial[m_curScreenMode].layer = 11;

                }

            }
            else
            {
                m_TargetMaterial[m_curScreenMode].layer = leftLayer;
                m_ExtMaterial[m_curScreenMode].layer = rightLayer;
                m_ExtMaterial[m_curScreenMode].SetActive(true);
                m_TargetMaterial[m_curScreenMode].SetActive(true);

            }
        }

        mPanelAvailable = available;

    }

    /// <summary>
    /// Swapping exchanges layers 9 and 10 before they are applied, so both the immediate branch
    /// below and later calls to processMeterialsDisplay use the new pairing.
    /// </summary>
    public void SetEyeSwap(bool enable)
    {
        if (enable)
        {
            leftLayer = 10;
            rightLayer = 9;
        }
        else
        {
            leftLayer = 9;
            rightLayer = 10;
        }


        if (m_cur3Dmode != (int)Video3DMode.NONE)
        {


            if (!mPanelAvailable)
            {
                m_TargetMaterial[m_curScreenMode].layer = leftLayer;
                m_ExtMaterial[m_curScreenMode].layer = rightLayer;
            }
            else
            {
                if (enable)
                {

                    m_ExtMaterial[m_curScreenMode].layer = 0;
                    m_ExtMaterial[m_curScreenMode].SetActive(true);
                    m_TargetMaterial[m_curScreenMode].layer = 11;
                }
                else
                {
                    m_TargetMaterial[m_curScreenMode].layer = 0;
                    m_ExtMaterial[m_curScreenMode].SetActive(false);
                    m_TargetMaterial[m_curScreenMode].SetActive(true);
                }

            }
        }

        mEyeSwapEnable = enable;

    }

    /// <summary>
    /// Returns false until the readiness setup has run. It appends to info's existing lists rather
    /// than replacing them, so entries already present stay.
    /// </summary>
    public bool getMediaInfo(FileInfo info)
    {
        if (!initlized)
        {
            return false;
        }


        if (null != m_audioInfo)
        {
            for (int i = 0; i < m_audioInfo.Length; i++)
            {
                info.audioStreams.Add(m_audioInfo[i]);
            }
        }

        if (null != m_subtInfo)
        {
            for (int i = 0; i < m_subtInfo.Length; i++)
            {
                info.subtStreams.Add(m_subtInfo[i]);
            }
        }

        info.videoSteam = m_videoInfo;
        info.fileTimeInMs = m_iDuration;

        return true;
    }


    /// <summary>
    /// Inputs above -1 map to saturation + 1, so -0.5 gives 0.5, 0 gives 1 and 1 gives 2; -1 or
    /// less is ignored. The value goes to the video material of every registered renderer, so it
    /// survives screen switches; null slots are skipped.
    /// </summary>
    public void setSaturation(float saturation)
    {
        LogManager.Info("setSaturation " + saturation);

        float temp = 1.0f;
        if (saturation > -1.0f)
        {
            temp = saturation + 1.0f;
        }
        else
        {
            return;
        }

        foreach (Renderer renderer in m_TargetRenderer)
        {
            if (renderer)
            {
                renderer.materials[VideoLayer].SetFloat("_Saturation", temp);
            }
        }

        foreach (Renderer renderer in m_ExtRenderer)
        {
            if (renderer)
            {
                renderer.materials[VideoLayer].SetFloat("_Saturation", temp);
            }
        }
    }

    /// <summary>
    /// From 0 upward the value is 1 + 3b, so 0 gives 1 and 1 gives 4. Between -1 and 0 it is (b +
    /// 1) * 0.9 + 0.1, so -0.5 gives 0.55 and values near -1 approach 0.1. -1 or less is ignored.
    /// </summary>
    public void setBrightness(float Brightness)
    {
        float temp = 1.0f;
        if (Brightness >= 0)
        {
            temp = Brightness * 3.0f + 1.0f;
        }
        else if (Brightness > -1.0f)
        {
            temp = (Brightness + 1.0f) * (1.0f - 0.1f) + 0.1f;
        }
        else
        {
            return;
        }

        foreach (Renderer renderer in m_TargetRenderer)
        {
            if (renderer)
            {
                renderer.materials[VideoLayer].SetFloat("_Brightness", temp);
            }
        }

        foreach (Renderer renderer in m_ExtRenderer)
        {
            if (renderer)
            {
                renderer.materials[VideoLayer].SetFloat("_Brightness", temp);
            }
        }

    }

    /// <summary>
    /// Above 0 the value is c + 1, so 1 gives 2. Between -1 and 0 it is (c + 1) * 0.5 + 0.5, so 0
    /// gives 1, -0.5 gives 0.75 and values near -1 approach 0.5. -1 or less is ignored.
    /// </summary>
    public void setContrast(float contrast)
    {
        LogManager.Info("setContrast " + contrast);

        float temp = 1.0f;
        if (contrast > 0)
        {
            temp = contrast + 1.0f;
        }
        else if (contrast > -1.0f)
        {
            temp = (contrast + 1.0f) * (1.0f - 0.5f) + 0.5f;
        }
        else
        {
            return;
        }

        foreach (Renderer renderer in m_TargetRenderer)
        {
            if (renderer)
            {
                renderer.materials[VideoLayer].SetFloat("_Contrast", temp);
            }
        }

        foreach (Renderer renderer in m_ExtRenderer)
        {
            if (renderer)
            {
                renderer.materials[VideoLayer].SetFloat("_Contrast", temp);
            }
        }



    }
}
