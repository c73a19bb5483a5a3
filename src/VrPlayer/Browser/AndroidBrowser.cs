namespace VrPlayer.Browser
{
    using System;
    using UnityEngine;
    using VrPlayer.Library;

    /// <summary>
    /// The device's web view (Java class com.alnelix.vrbrowser.WebView), driven through
    /// AndroidJavaObject. Every call is handed to the web view once it is open; before that, or
    /// after it is closed, calls do nothing and queries answer empty.
    /// </summary>
    public class AndroidBrowser : MonoBehaviour
    {
        private const string webViewClass = "com.alnelix.vrbrowser.WebView";

        /// <summary>
        /// The screen object the page is shown on.
        /// </summary>
        public GameObject mTarget;
        public int pageWidth = 1280;
        public int pageHeight = 720;

        private AndroidJavaObject m_WebView;
        private int m_UserAgent;

        public void OpenBrowser()
        {
            if (m_WebView != null)
            {
                return;
            }
            try
            {
                AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
                m_WebView = new AndroidJavaObject(webViewClass, activity, pageWidth, pageHeight, m_UserAgent);
                m_WebView.Call("open");
            }
            catch (Exception e)
            {
                m_WebView = null;
                LogManager.Error("AndroidBrowser: the web view could not be opened: " + e.Message);
            }
        }

        public void CloseBrowser()
        {
            if (m_WebView != null)
            {
                m_WebView.Call("close");
                m_WebView = null;
            }
        }

        public void PauseBrowser() { Call("pause"); }
        public void ResumeBrowser() { Call("resume"); }
        public void LoadUrl(string url) { Call("loadUrl", url); }
        public void Reload() { Call("reload"); }
        public void StopLoad() { Call("stopLoad"); }
        public void GoBack() { Call("goBack"); }
        public void GoForward() { Call("goForward"); }

        /// <summary>
        /// Scrolls the page vertically by value pixels.
        /// </summary>
        public void Scroll(int value) { Call("scroll", 0, value); }

        /// <summary>
        /// The numeric LoadStatus of the page (END when no web view is open).
        /// </summary>
        public int GetLoadStatus()
        {
            return m_WebView != null ? m_WebView.Call<int>("getLoadStatus") : (int)LoadStatus.END;
        }

        public bool GetWebUrl(out string url)
        {
            url = m_WebView != null ? m_WebView.Call<string>("getUrl") : null;
            return !string.IsNullOrEmpty(url);
        }

        public bool GetWebTitle(out string title)
        {
            title = m_WebView != null ? m_WebView.Call<string>("getTitle") : null;
            return !string.IsNullOrEmpty(title);
        }

        public bool GetIsOnEditer()
        {
            return m_WebView != null && m_WebView.Call<bool>("isOnEditor");
        }

        /// <summary>
        /// Touch on the page: action 0 down, 1 up, 2 move, at page pixel (x, y).
        /// </summary>
        public void TouchEvnet(int action, float x, float y)
        {
            Call("touchEvent", action, (int)x, (int)y);
        }

        public void InputText(string text) { Call("inputText", text); }

        /// <summary>
        /// Deletes leftlen characters before the caret; the web view deletes only leftwards.
        /// </summary>
        public void DeleteText(int leftlen, int rightlen)
        {
            if (leftlen > 0)
            {
                Call("deleteText", leftlen);
            }
        }

        /// <summary>
        /// The page's icon as square ARGB32 pixels; false when the page has none.
        /// </summary>
        public bool GetFavIcon(out byte[] data, ref int width, ref int height)
        {
            data = m_WebView != null ? m_WebView.Call<byte[]>("getFavIcon") : null;
            int side = data != null ? (int)Math.Sqrt(data.Length / 4) : 0;
            if (side == 0 || side * side * 4 != data.Length)
            {
                data = null;
                return false;
            }
            width = side;
            height = side;
            return true;
        }

        /// <summary>
        /// A download the page asked for, reported once, with its suggested file name.
        /// </summary>
        public bool GetDownload(out string url, out string filename)
        {
            url = m_WebView != null ? m_WebView.Call<string>("getDownload") : null;
            filename = string.IsNullOrEmpty(url) ? null : m_WebView.Call<string>("getDownloadFileName");
            return !string.IsNullOrEmpty(url);
        }

        /// <summary>
        /// An Android key code (66 enter, 123 move end).
        /// </summary>
        public void KeyEvent(int code) { Call("keyEvent", code); }

        public string GetEditText()
        {
            return m_WebView != null ? m_WebView.Call<string>("getEditText") : string.Empty;
        }

        /// <summary>
        /// The page image as PNG.
        /// </summary>
        public byte[] GetTextureImage()
        {
            return m_WebView != null ? m_WebView.Call<byte[]>("getTextureImage") : null;
        }

        /// <summary>
        /// The user agent (UserAgent value) the web view presents; kept for the next open.
        /// </summary>
        public void SetUserAgent(int mode)
        {
            m_UserAgent = mode;
            Call("setUserAgent", mode);
        }

        private void Call(string method, params object[] args)
        {
            if (m_WebView != null)
            {
                m_WebView.Call(method, args);
            }
        }

        private void OnDestroy()
        {
            CloseBrowser();
        }
    }
}
