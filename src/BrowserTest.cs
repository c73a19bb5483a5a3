/*
 * Runs a web browser in a separate helper process and shows its rendered page on this object's
 * material. The helper is started hidden from Start, and the `libcefcom` and `libhttp` native
 * libraries are the only channel to it. Update first retries `browser_init_client` until it
 * succeeds. After that it polls the native side every other frame for editor focus, downloads,
 * title, URL, favicon and load status, and copies a fresh page image into the texture every frame.
 * Mouse, trigger, wheel and key input arrive through the public Handle methods. They send
 * position, button and scroll events packed into one int.
 */
using System.Collections;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using System;
using System.Text;
using VrPlayer.Front;
using VrPlayer.Input;

/// <summary>
/// Its public Handle methods can be called before the browser is connected; most of them return
/// early until `mBrowserInit` is set.
/// </summary>
public class BrowserTest : MonoBehaviour
{
    // CEF API
    [DllImport("libcefcom", EntryPoint = "browser_init")]
    private static extern void browser_init(int width, int height);
    [DllImport("libcefcom", EntryPoint = "browser_load_url")]
    private static extern int browser_load_url(string url);
    [DllImport("libcefcom", EntryPoint = "browser_realease")]
    private static extern void browser_realease();
    [DllImport("libcefcom", EntryPoint = "browser_init_client")]
    private static extern int browser_init_client();
    [DllImport("libcefcom", EntryPoint = "browser_exit")]
    private static extern int browser_exit();
    [DllImport("libcefcom", EntryPoint = "browser_get_image")]
    private static extern int browser_get_image(byte[] image);
    [DllImport("libcefcom", EntryPoint = "browser_sendMouseEvnet")]
    private static extern int browser_sendMouseEvnet(int eventType, int param);
    [DllImport("libcefcom", EntryPoint = "browser_sendKeyEvent")]
    private static extern int browser_sendKeyEvent(int key, int type);
    [DllImport("libcefcom", EntryPoint = "browser_goback")]
    private static extern int browser_goback();
    [DllImport("libcefcom", EntryPoint = "browser_goforward")]
    private static extern int browser_goforward();
    [DllImport("libcefcom", EntryPoint = "browser_stopload")]
    private static extern int browser_stopload();
    /// <summary>
    /// Update reads `isEditer` and `value` only when this returns true.
    /// </summary>
    [DllImport("libcefcom", EntryPoint = "browser_isFocusOnEditer")]
    private static extern bool browser_isFocusOnEditer(ref bool isEditer, StringBuilder value);
    [DllImport("libcefcom", EntryPoint = "browser_getDownloadUrl")]
    private static extern bool browser_getDownloadUrl(StringBuilder downloadUrl, StringBuilder suggestedName);
    [DllImport("libcefcom", EntryPoint = "browser_getUrl")]
    private static extern bool browser_getUrl(StringBuilder url);
    [DllImport("libcefcom", EntryPoint = "browser_getTitle")]
    private static extern bool browser_getTitle(StringBuilder title);
    [DllImport("libcefcom", EntryPoint = "browser_getFavicon")]
    private static extern bool browser_getFavicon(byte[] image, ref int width, ref int height);
    [DllImport("libcefcom", EntryPoint = "browser_getLoadStatus")]
    private static extern int browser_getLoadStatus();
    [DllImport("libcefcom", EntryPoint = "browser_showWindow")]
    private static extern void browser_showWindow(bool show);
    [DllImport("libcefcom", EntryPoint = "browser_isWindowFocus")]
    private static extern bool browser_isWindowFocus(ref bool isShow);
    [DllImport("libcefcom", EntryPoint = "browser_reload")]
    private static extern int browser_reload();

    // HTTP API
    [DllImport("libhttp", EntryPoint = "http_download_setProxy")]
    private static extern void http_download_setProxy(string proxyname);
    [DllImport("libhttp", EntryPoint = "browser_http_download")]
    private static extern bool browser_http_download(string url, string fileName, ref int taskId);
    [DllImport("libhttp", EntryPoint = "http_download_stop")]
    private static extern void http_download_stop(int taskId);
    [DllImport("libhttp", EntryPoint = "http_download_getFileSize")]
    private static extern long http_download_getFileSize(int taskId);
    [DllImport("libhttp", EntryPoint = "http_download_getCompleSize")]
    private static extern long http_download_getCompleSize(int taskId);

    // The browser image size ratio must be the same as the cylinder surface size.
    int mWidth = 1280;
    /// <summary>
    /// Used both to scale controller coordinates in HandleMouseEvent and to flip the desktop mouse
    /// y in Update.
    /// </summary>
    int mHeight = 720;

    // The image buffer to tranfor.
    private byte[] m_imageData = null;
    /// <summary>
    /// 1280 * 720 * 4 = 3,686,400 bytes, one RGBA32 frame. It is written with literals, so changing
    /// `mWidth` or `mHeight` means changing this too.
    /// </summary>
    private int m_imageDataLen = 1280 * 720 * 4;
    private Texture2D m_PlaneTexture;

    // the plane object which browser image is drawed on it.
    public GameObject[] mTargetScreen;
    // The browser worker process handle.
    private Process mProcess = null;
    // The flag to illustrate whether successfully connected to browser's image buf.
    private bool mBrowserInit = false;
    // Monitor it for sending mouse event.
    private int old_x = 0;
    private int old_y = 0;
    /// <summary>
    /// 1 while the button is held. While it is 1, pointer moves also send vertical scroll deltas,
    /// which gives drag-to-scroll.
    /// </summary>
    private int press_status = 0;
    /// <summary>
    /// Set from `browser_isFocusOnEditer` in Update. While true, wheel input is ignored and a press
    /// first flushes typed text.
    /// </summary>
    private bool mFocusOnEditer = false;
    // Http download related variables.
    private int mDownloadId = -1;    
    /// <summary>
    /// Filled by `browser_getDownloadUrl`; the capacities set in Start (2048 and 512) bound what
    /// the native side writes.
    /// </summary>
    private StringBuilder mOriDownloadUrl;
    private StringBuilder mSuggestedName;

    /// <summary>
    /// Held true between touchpad touch start and end; while true, Update resends `wheelDelta`
    /// every other frame.
    /// </summary>
    private bool wheelStatus = false;
    /// <summary>
    /// Scroll amount already shifted into the high 16 bits, ready to send as-is.
    /// </summary>
    private int wheelDelta = 0;
    public GameObject ControllerMenu;
    public Text inputText;
    /// <summary>
    /// Position in `inputText.text` up to which characters have already been sent; reset to 0
    /// whenever editor focus is reported.
    /// </summary>
    private int index;
    
    public string url;  // Input url
    public GameObject Favicon;
    private byte[] m_faviconData = null;
    private Texture2D m_FaviconTexture;
    private StringBuilder mCurUrl = null;
    private StringBuilder mTitle = null;
    /// <summary>
    /// The declaration order gives 0, 1, 2, which is what Update casts the int from
    /// `browser_getLoadStatus` into.
    /// </summary>
    private enum LoadingStatus
    {
        STATUS_LOAD_END,
        STATUS_LOAD_START,
        STATUS_LOAD_ERROR
    }
    private LoadingStatus mLoadStatus = LoadingStatus.STATUS_LOAD_END;
    /// <summary>
    /// Passed by ref to `browser_isWindowFocus` each poll and flipped by the "window" button.
    /// </summary>
    private bool mShowWin = false;
    public byte brightness = 0x88;
    
    // For debug, display hashtable with key and value
    public static void PrintKeysAndValues1(System.Collections.Specialized.StringDictionary myCol)
    {
        print("   KEY                       VALUE");
        foreach (System.Collections.DictionaryEntry de in myCol)
            print(de.Key + "   " + de.Value);
    }

    /// <summary>
    /// Maps a controller hit point in the range -5..5 on each axis onto page pixels, with both axes
    /// inverted. Only an actual change of pixel sends a move.
    /// </summary>
    public void HandleMouseEvent(float x, float y)
    {
        if (!mBrowserInit)
        {
            return;
        }
        // `mWidth / 10` is integer division (128), so x = 0 gives 640, x = 5 gives 0 and x = -5
        // gives 1280; for y the factor is 72, so y = 0 gives 360.
        int pageX = (int)((-x + 5) * (mWidth / 10));
        int pageY = (int)((-y + 5) * (mHeight / 10));

        if (old_x != pageX || old_y != pageY)
        {
            // x goes in the low 16 bits and y in the high 16, e.g. (100, 50) becomes 100 | 3276800
            // = 3276900.
            browser_sendMouseEvnet(512, pageX | (pageY << 16));
            if (press_status == 1)
            {
                // While the button is held, a move also scrolls by the vertical change: moving
                // from y 300 to 310 sends 10 << 16 = 655360.
                browser_sendMouseEvnet(522, (pageY - old_y) << 16);
            }
        }
        // Stored even without a change, because button events reuse `old_x` and `old_y` as the
        // click position.
        old_x = pageX;
        old_y = pageY;
    }

    /// <summary>
    /// Same as HandleMouseEvent but takes page pixels directly; Update uses it for the desktop
    /// mouse.
    /// </summary>
    public void GuiMouseEvent(int x, int y)
    {
        if (!mBrowserInit)
        {
            return;
        }

        if (old_x != x || old_y != y)
        {
            browser_sendMouseEvnet(512, x | (y << 16));
            if (press_status == 1)
            {
                browser_sendMouseEvnet(522, (y - old_y) << 16);
            }
        }
        old_x = x;
        old_y = y;
    }

    /// <summary>
    /// Clicks at the last known pointer position. When an editor has focus, the text typed so far
    /// is sent before the press, so it lands in that field.
    /// </summary>
    public void HandleMouseKeyEvent(bool press)
    {
        if (!mBrowserInit)
        {
            return;
        }
        if (press)   // press
        {
            press_status = 1;
            if (mFocusOnEditer)
            {
                SendKeychar();
            }

            browser_sendMouseEvnet(513, old_x | (old_y << 16));
        }
        else
        {
            press_status = 0;
            browser_sendMouseEvnet(514, old_x | (old_y << 16));
        }
    }

    /// <summary>
    /// Sends only the characters after `index`. If `inputText` holds "abc" and `index` is 1, "b"
    /// and "c" go out and `index` ends at 3.
    /// </summary>
    private void SendKeychar()
    {
        while (index < (inputText.text.Length))
        {
            browser_sendKeyEvent(inputText.text[index], 0);
            index++;
        }
    }

    /// <summary>
    /// 1 goes back, 2 goes forward, and any other value, including 0, does nothing.
    /// </summary>
    public void HandleKeyEvent(int key)
    {
        if (key == 1)
        {
            browser_goback();
        }
        else if (key == 2)
        {
            browser_goforward();
        }
    }

    /// <summary>
    /// Only records the state; Update does the sending.
    /// </summary>
    public void HandleWheelEvent(bool press, float value)
    {
        if (mFocusOnEditer)
        {
            return;
        }
        wheelStatus = press;
        // A touchpad value of 0.5 gives 10, stored as 10 << 16 = 655360; negative values stay
        // negative through the short cast.
        short y = (short)(value * 20);
        wheelDelta = (y<<16);
    }

    /// <summary>
    /// Launches the helper hidden, with locale, resource and user-data directories on its command
    /// line.
    /// </summary>
    private void startProcess()
    {
        ProcessStartInfo startInfo = new ProcessStartInfo();
        // Puts the plugin directory in front of the inherited Path so the child process can find
        // its native DLLs.
        startInfo.EnvironmentVariables["Path"] = Application.dataPath + "\\VrPlayer\\Plugins\\x86_64;" + Environment.GetEnvironmentVariable("Path");
        print("key = " + startInfo.EnvironmentVariables["Path"]);
        print("appication path = " + Application.streamingAssetsPath);
        print("data path = " + Application.dataPath);

        // Must be false, otherwise `EnvironmentVariables` and `CreateNoWindow` are not applied.
        startInfo.UseShellExecute = false;
        startInfo.FileName = Application.streamingAssetsPath + "/external/cef/browser.exe";
        String path = Application.streamingAssetsPath + "/external/cef/";
        startInfo.Arguments = "--locales-dir-path=\"" + path + "locales/\"";
        startInfo.Arguments = startInfo.Arguments + "  --resources-dir-path=\"" + path + "\"";
        startInfo.Arguments = startInfo.Arguments + " --user-data-dir=C:\\work\\cef_user_data1\\";
        print("Application.persistentDataPath : " + Application.persistentDataPath);
        print("arg = " + startInfo.Arguments);
        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
        startInfo.CreateNoWindow = true;
        mProcess = Process.Start(startInfo);
    }

    /// <summary>
    /// Asks the helper to exit and blocks until it does. Clearing `mBrowserInit` makes Update
    /// reconnect through `browser_init_client` after a restart.
    /// </summary>
    private void stopprocess()
    {
        browser_exit();
        mProcess.WaitForExit();
        mBrowserInit = false;
    }
    
    // Use this for initialization
    void Start()
    {
        // Buffer and texture are sized for the same frame, because LoadRawTextureData copies the
        // whole buffer into the texture.
        m_imageData = new byte[m_imageDataLen];
        m_PlaneTexture = new Texture2D(mWidth, mHeight, TextureFormat.RGBA32, false);
        GetComponent<Renderer>().material.mainTexture = m_PlaneTexture;

        m_faviconData = new byte[4096];
        wheelStatus = false;
        mFocusOnEditer = false;
        index = 0;
        mOriDownloadUrl = new StringBuilder(2048);
        mSuggestedName = new StringBuilder(512);

        // Started last so all buffers exist before Update can touch them.
        startProcess();
    }

    /// <summary>
    /// Blocks until the helper process has exited.
    /// </summary>
    void OnDestroy()
    {
        browser_exit();
        mProcess.WaitForExit();
    }

    /// <summary>
    /// Frame counter; only its parity is used, to split polling onto every other frame.
    /// </summary>
    int count = 0;
    // Update is called once per frame
    void Update()
    {
        count++;
        // Desktop left mouse button, handled every frame whether or not the browser is connected.
        if (Input.GetMouseButtonDown(0))
        {
            print("button down...\n");
            browser_sendMouseEvnet(513, old_x | (old_y << 16));
            press_status = 1;
        }
        if (Input.GetMouseButtonUp(0))
        {
            press_status = 0;
            browser_sendMouseEvnet(514, old_x | (old_y << 16));

            print("button up...\n");
        }

        // Polling and wheel resends happen only on even frames, half the rate of image copies.
        if (count % 2 == 0)
        {
            if (wheelStatus)
            {
                browser_sendMouseEvnet(522, wheelDelta);
            }

            if (!mBrowserInit)
            {
                // Retried every even frame until it returns 0.
                int initRet = browser_init_client();
                if (initRet == 0)
                {
                    mBrowserInit = true;
                    print("browser_init_client succeed!!!!");
                }
                else
                {
                    print("browser_init_client failed....");
                }
            }
            else if (!browser_isWindowFocus(ref mShowWin))
            {
                // Unity's mouse y grows upward from the bottom, so it is flipped against
                // `mHeight`; y 700 becomes 20.
                int x = (short)Input.mousePosition.x;
                int y = (short)(mHeight - Input.mousePosition.y);
                // send the mouse position to browser
                GuiMouseEvent(x, y);
            }

            // Returning here leaves Update entirely, so no image is copied until the client is
            // connected.
            if (!mBrowserInit)
            {
                return;
            }

            // The native call writes into this buffer, so it needs enough capacity up front.
            StringBuilder value = new StringBuilder(2048);
            bool isEditer = false;
            if (browser_isFocusOnEditer(ref isEditer, value))
            {
                if (isEditer)
                {
                    print("editer value : " + value);
                }
                mFocusOnEditer = isEditer;
                ControllerMenuManager menuManager = ControllerMenu.GetComponentInChildren<ControllerMenuManager>(includeInactive: true);

                if (mFocusOnEditer)
                {
                    // Restarting at 0 means the next click resends the whole of `inputText` into
                    // the newly focused field.
                    index = 0;
                    menuManager.JoystickModeHandler(Joystick_MenuMode.JoystickInput);
                }
                else
                {
                    menuManager.JoystickModeHandler(Joystick_MenuMode.JoystickNormal);
                }
            }

            // The buffers are reused and only logged here.
            if (browser_getDownloadUrl(mOriDownloadUrl, mSuggestedName))
            {
                print("get download: " + mOriDownloadUrl);
                print("suggested name: " + mSuggestedName);
            }

            // New buffers every poll, so the title and URL never carry text left over from an
            // earlier page.
            mTitle = new StringBuilder(2048);
            mCurUrl = new StringBuilder(2048);
            if (browser_getTitle(mTitle))
            {
                print("get title: " + mTitle);
            }
            if (browser_getUrl(mCurUrl))
            {
                print("current url is: " + mCurUrl);
            }
            int width = 0;
            int height = 0;
            if (browser_getFavicon(m_faviconData, ref width, ref height))
            {
                if (m_FaviconTexture != null)
                {
                    // Destroys the old texture first, because a new one is created on every
                    // successful favicon read.
                    Destroy(m_FaviconTexture);
                }

                m_FaviconTexture = new Texture2D(width, height, TextureFormat.RGBA32, false);
                Favicon.GetComponent<Renderer>().material.mainTexture = m_FaviconTexture;

                print("get favicon image, width = " + width);
                m_FaviconTexture.LoadRawTextureData(m_faviconData);
                m_FaviconTexture.Apply();
            }
            // A status change is logged once, not on every poll.
            LoadingStatus status = (LoadingStatus)browser_getLoadStatus();
            if (mLoadStatus != status)
            {
                print("status change:  " + status);
                mLoadStatus = status;
            }
        }

        if (!mBrowserInit)
        {
            return;
        }

        // The texture is updated only when the native copy returns 0; otherwise the last frame
        // stays on screen.
        if (browser_get_image(m_imageData) == 0)
        {
            m_PlaneTexture.LoadRawTextureData(m_imageData);
            m_PlaneTexture.Apply();
        }
    }

    // show text input editor
    void OnGUI()
    {
        // Input is limited to 300 characters; the Load button sends it as typed.
        url = GUI.TextField(new Rect(50, 20, 400, 30), url, 300);
        if (GUI.Button(new Rect(450, 20, 50, 30), "Load"))
        {
            browser_load_url(url);
        }

        if (GUI.Button(new Rect(50, 100, 50, 30), "stop"))
        {
            browser_stopload();
        }
        if (GUI.Button(new Rect(100, 100, 50, 30), "restart"))
        {
            // The image buffer and textures are kept, and Update reconnects to the new process.
            stopprocess();
            startProcess();
            
        }
        if (GUI.Button(new Rect(150, 100, 80, 30), "window"))
        {
            // The local flag is flipped first and then sent, so it tracks what was requested.
            mShowWin = !mShowWin;
            browser_showWindow(mShowWin);
        }
        if (mDownloadId >= 0)
        {
            long filesize = http_download_getFileSize(mDownloadId);
            long completsize = http_download_getCompleSize(mDownloadId);
            // Multiplied before dividing so integer math keeps precision: 250 of 1000 bytes gives
            // 25.
            int percentage = (int)((100 * completsize) / filesize);

            GUI.TextField(new Rect(1000, 60, 100, 30), percentage.ToString(), 512);
        }
    }
}
