namespace VrPlayer.Browser
{
    using UnityEngine;

    public class AndroidBrowserImpl : BrowserBase
    {
        private bool mBrowserInit = false;
        private AndroidBrowser mBrowser = null;

        public AndroidBrowserImpl(GameObject screen) : base(screen)
        {
            GameObject browserObject = new GameObject("[AndroidBrowser]");
            mBrowser = browserObject.AddComponent<AndroidBrowser>();
            mBrowser.mTarget = screen;
        }

        void Enter()
        {
        }

        void Exit(string fun)
        {
        }

        public override int Browser_LoadUrl(string url)
        {
            Enter();

            LoadUrl(url);

            Exit("Browser_LoadUrl");
            return 0;
        }

        public override int Browser_Reload()
        {
            mBrowser.Reload();
            return 0;
        }

        public override int Browser_StopLoad()
        {
            Enter();

            StopLoad();

            Exit("Browser_StopLoad");
            return 0;
        }

        public override void Browser_Pause()
        {
            if (mBrowserInit)
            {
                PauseBrowser();
            }
        }

        public override void Browser_Resume()
        {
            if (mBrowserInit)
            {
                ResumeBrowser();
            }
        }

        public override void Browser_Init(InitParams param)
        {
            Enter();

            mBrowser.SetUserAgent((int)param.mode);
            OpenBrowser();
            LoadUrl(param.urlAddress);
            mBrowserInit = true;

            Exit("Browser_Init");
        }

        public override void Browser_Exit()
        {
            Enter();

            CloseBrowser();
            mBrowserInit = false;

            Exit("Browser_Exit");
        }

        public override bool Browser_HasInited()
        {
            return mBrowserInit;
        }

        public override void Browser_SendMouseDown(int x, int y)
        {
            Enter();

            TouchEvnet(0, x, y);

            Exit("Browser_SendMouseDown");
        }

        public override void Browser_SendMouseUp(int x, int y)
        {
            Enter();
            TouchEvnet(1, x, y);
            Exit("Browser_SendMouseUp");
        }

        public override void Browser_SendMouseMove(int x, int y, int delta)
        {
            Enter();

            TouchEvnet(2, x, y);

            Exit("Browser_SendMouseMove");
        }

        public override void Browser_SendBackspace()
        {
            Enter();

            DeleteText(1, 0);

            Exit("Browser_SendBackspace");
        }

        public override void Browser_SendEnter()
        {
            Enter();

            KeyEvent((int)KEY_CODE.KEY_ENTER);

            Exit("Browser_SendEnter");
        }

        public override void Browser_SendLeft()
        {
        }

        public override void Browser_SendRight()
        {
        }

        public override void Browser_SendEnd()
        {
            Enter();

            KeyEvent((int)KEY_CODE.KEYCODE_MOVE_END);

            Exit("Browser_SendEnd");
        }

        public override void Browser_SendHome()
        {
        }

        public override void Browser_SendNBackspace(int num)
        {
            Enter();

            DeleteText(num, 0);

            Exit("Browser_SendNBackspace");
        }

        public override void Browser_SendInputContext(string context)
        {
            Enter();

            InputText(context);

            Exit("Browser_SendInputContext");
        }

        public override void Browser_GoBack()
        {
            Enter();

            GoBack();

            Exit("Browser_GoBack");
        }

        public override void Browser_GoForward()
        {
            Enter();

            GoForward();

            Exit("Browser_GoForward");
        }

        private bool oldIsFocus = false;
        public override bool Browser_IsFocusOnEditer(ref bool isEditer, System.Text.StringBuilder value)
        {
            Enter();

            isEditer = GetIsOnEditer();

            Exit("Browser_IsFocusOnEditer");

            if (isEditer != oldIsFocus)
            {
                oldIsFocus = isEditer;
                return true;
            }

            return false;
        }

        public override bool Browser_GetDownloadUrl(out string downloadUrl, out string suggestedName)
        {
            Enter();

            bool isDownload = GetDownload(out downloadUrl, out suggestedName);

            Exit("Browser_GetDownloadUrl");

            return isDownload;
        }

        private string mURL = string.Empty;
        public override string Browser_GetUrl()
        {
            Enter();

            string url = string.Empty;
            bool hasUrl = GetWebUrl(out url);
            if (hasUrl && !string.IsNullOrEmpty(url))
            {
                mURL = url;
            }

            Exit("Browser_GetUrl");

            return mURL;
        }

        public override string Browser_GetTitle()
        {
            Enter();
            string title = string.Empty;
            bool hasGot = GetWebTitle(out title);

            Exit("Browser_GetTitle");

            if (hasGot)
            {
                return title;
            }

            return string.Empty;
        }

        public override bool Browser_GetFavIcon(out byte[] data, ref int width, ref int height, ref TextureFormat format)
        {
            Enter();

            bool success = GetFavIcon(out data, ref width, ref height);
            format = TextureFormat.ARGB32;

            Exit("Browser_GetFavIcon");

            return success;
        }

        public override byte[] Browser_GetImagePNG()
        {
            if(mBrowser != null)
            {
            Enter();

                byte[] imageData = mBrowser.GetTextureImage();

            Exit("Browser_GetImagePNG");

                return imageData;
            }

            return null;
        }

        public override LoadStatus Browser_GetLoadStatus()
        {
            Enter();

            LoadStatus loadStatus = (LoadStatus)GetLoadStatus();

            Exit("Browser_GetLoadStatus");

            return loadStatus;
        }

        public override int Browser_GetStatus()
        {
            return 0;
        }

        public override void Browser_SetUserAgent(UserAgent mode)
        {
            mBrowser.SetUserAgent((int)mode);
        }

        public override void Browser_Scroll(int distance)
        {
            Enter();

            Scroll(distance);

            Exit("Browser_Scroll");
        }

        //Android method

        /// <summary>
        /// Set render GameObject target
        /// </summary>
        public void SetPlaneTarget(GameObject plane)
        {
            mBrowser.mTarget = plane;
        }

        /// <summary>
        /// Open a browser
        /// </summary>
        public void OpenBrowser()
        {
            if (mBrowser != null)
            {
                mBrowser.OpenBrowser();
            }
        }

        /// <summary>
        /// Close browser, after this you can't handle the browser.
        /// </summary>
        public void CloseBrowser()
        {
            if (mBrowser != null)
            {
                mBrowser.CloseBrowser();
            }
        }

        /// <summary>
        /// Pause browser 
        /// </summary>
        public void PauseBrowser()
        {
            if (mBrowser != null)
            {
                mBrowser.PauseBrowser();
            }
        }

        /// <summary>
        /// Resume browser
        /// </summary>
        public void ResumeBrowser()
        {
            if (mBrowser != null)
            {
                mBrowser.ResumeBrowser();
            }
        }

        /// <summary>
        /// Navigate Web Page by URL
        /// </summary>
        public void LoadUrl(string url)
        {
            if (mBrowser != null)
            {
                mBrowser.LoadUrl(url);
            }
        }

        /// <summary>
        /// Stop loading
        /// </summary>
        public void StopLoad()
        {
            if (mBrowser != null)
            {
                mBrowser.StopLoad();
            }
        }

        /// <summary>
        /// back web page
        /// </summary>
        public void GoBack()
        {
            if (mBrowser != null)
            {
                mBrowser.GoBack();
            }
        }

        /// <summary>
        /// forward web page
        /// </summary>
        public void GoForward()
        {
            if (mBrowser != null)
            {
                mBrowser.GoForward();
            }
        }

        /// <summary>
        /// scroll
        /// </summary>
        public void Scroll(int value)
        {
            if (mBrowser != null)
            {
                mBrowser.Scroll(value);
            }
        }

        /// <summary>
        /// Get Load stauts
        /// </summary>
        public int GetLoadStatus()
        {
            if (mBrowser != null)
            {
                return mBrowser.GetLoadStatus();
            }

            return 0;
        }

        /// <summary>
        /// Get current request page url
        /// </summary> 
        public bool GetWebUrl(out string url)
        {
            if (mBrowser != null)
            {
                return mBrowser.GetWebUrl(out url);
            }
            url = null;
            return false;
        }

        /// <summary>
        /// Get current request page title
        /// </summary> 
        public bool GetWebTitle(out string title)
        {
            if (mBrowser != null)
            {
                return mBrowser.GetWebTitle(out title);
            }
            title = null;
            return false;
        }

        /// <summary>
        /// Get editor state
        /// </summary>
        public bool GetIsOnEditer()
        {
            if (mBrowser != null)
            {
                return mBrowser.GetIsOnEditer();
            }

            return false;
        }

        /// <summary>
        /// mouse event at point(x, y)
        /// </summary>
        public void TouchEvnet(int action, float x, float y)
        {
            if (mBrowser != null)
            {
                mBrowser.TouchEvnet(action, x, y);
            }
        }

        /// <summary>
        /// Input text to editor if edtior exist.
        /// </summary>
        public void InputText(string text)
        {
            if (mBrowser != null)
            {
                mBrowser.InputText(text);
            }
        }

        public void DeleteText(int leftlen, int rightlen)
        {
            if (mBrowser != null)
            {
                mBrowser.DeleteText(leftlen, rightlen);
            }
        }

        /// <summary>
        /// Get current page's faticon
        /// </summary>
        public bool GetFavIcon(out byte[] data, ref int width, ref int height)
        {
            data = null;
            if (mBrowser != null)
            {
                return mBrowser.GetFavIcon(out data, ref width, ref height);
            }

            return false;
        }

        /// <summary>
        /// Get current page's download url and sugguest file name.
        /// </summary>
        public bool GetDownload(out string Url, out string filename)
        {
            if (mBrowser != null)
            {
                return mBrowser.GetDownload(out Url, out filename);
            }

            Url = null;
            filename = null;
            return false;
        }

        public void KeyEvent(int code)
        {
            mBrowser.KeyEvent(code);
        }

        public string GetEditText()
        {
            return mBrowser.GetEditText();
        }
    }

}
