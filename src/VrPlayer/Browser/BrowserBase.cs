namespace VrPlayer.Browser
{
    using UnityEngine;

    public class BrowserBase
    {
        public BrowserBase(GameObject screen)
        {
        }

        public virtual void Browser_Init(InitParams param)
        {
        }

        public virtual void Browser_Exit()
        {
        }

        public virtual void Browser_Pause()
        {
        }

        public virtual void Browser_Resume()
        {
        }

        public virtual int Browser_GetStatus()
        {
            return 0;
        }

        public virtual int Browser_LoadUrl(string url)
        {
            return 0;
        }

        public virtual int Browser_Reload()
        {
            return 0;
        }

        public virtual int Browser_StopLoad()
        {
            return 0;
        }

        public virtual void Browser_SetUserAgent(UserAgent mode)
        {
        }

        public virtual bool Browser_HasInited()
        {
            return true;
        }

        public virtual byte[] Browser_GetImagePNG()
        {
            return null;
        }

        protected virtual void Browser_SendKeyEvent(int key, int type)
        {
        }

        public virtual void Browser_SendMouseDown(int x, int y)
        {
        }

        public virtual void Browser_SendMouseUp(int x, int y)
        {
        }

        public virtual void Browser_SendMouseMove(int x, int y, int delta)
        {
        }

        public virtual void Browser_SendBackspace()
        {
        }

        public virtual void Browser_SendEnter()
        {
        }

        public virtual void Browser_SendLeft()
        {
        }

        public virtual void Browser_SendRight()
        {
        }

        public virtual void Browser_SendEnd()
        {
        }

        public virtual void Browser_SendHome()
        {
        }

        public virtual void Browser_SendNBackspace(int num)
        {
        }

        public virtual void Browser_SendInputContext(string context)
        {
        }

        public virtual void Browser_GoBack()
        {
        }

        public virtual void Browser_GoForward()
        {
        }

        public virtual bool Browser_IsFocusOnEditer(ref bool isEditer, System.Text.StringBuilder value)
        {
            return false;
        }

        public virtual bool Browser_GetDownloadUrl(out string downloadUrl, out string suggestedName)
        {
            downloadUrl = null;
            suggestedName = null;
            return false;
        }

        public virtual string Browser_GetUrl()
        {
            return string.Empty;
        }

        public virtual string Browser_GetTitle()
        {
            return string.Empty;
        }

        public virtual bool Browser_GetFavIcon(out byte[] data, ref int width, ref int height, ref TextureFormat format)
        {
            data = null;
            return false;
        }

        public virtual LoadStatus Browser_GetLoadStatus()
        {
            return LoadStatus.END;
        }

        public virtual void Browser_Scroll(int distance)
        {
        }

        public static BrowserBase instance = null;
    }
}
