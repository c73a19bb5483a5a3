namespace VrPlayer.Browser
{
    using System.Collections;

    using Library;
    using DatabaseHelper;
    using UnityEngine;
    using UnityEngine.UI;

    public class BrowserControl : MonoBehaviour
    {
        public static BrowserControl instance = null;

        /// <summary>
        /// Browser top level screen, more then UI.
        /// </summary>
        public GameObject browserController;

        /// <summary>
        /// Browser that display URL text.
        /// </summary>
        public Text addressField;

        private BrowserPanel m_BrowserPanel;
        private bool browserRuning = false;

        public bool running
        {
            get { return browserRuning; }
        }

        void Awake()
        {
            if (instance == null)
            {
                m_BrowserPanel = browserController.GetComponentInChildren<BrowserPanel>(true);

                StartCoroutine(CreateRoutine());
            }
            else
            {
                Destroy(this);
            }
        }

        IEnumerator CreateRoutine()
        {
            yield return new WaitForSeconds(0.1f);
            BrowserBase.instance = new AndroidBrowserImpl(m_BrowserPanel.gameObject); //browserScreen

            instance = this;

            OVRManager.HMDMounted += VrFocusAcquired;
            OVRManager.HMDUnmounted += VrFocusLost;
        }

        void VrFocusAcquired()
        {
            LogManager.Info("BrowserControl VrFocusAcquired ");
            BrowserBase.instance.Browser_Resume();
        }

        void VrFocusLost()
        {
            LogManager.Info("BrowserControl VrFocusLost ");
            BrowserBase.instance.Browser_Pause();
        }

        void OnDestroy()
        {
            StopAllCoroutines();

            OVRManager.HMDMounted -= VrFocusAcquired;
            OVRManager.HMDUnmounted -= VrFocusLost;
        }

        public void Hide()
        {
            if (browserController != null)
            {
                if (browserController.activeSelf)
                {
                    browserController.SetActive(false);
                }
            }
        }

        public void Show()
        {
            if (browserController != null)
            {
                if (!browserController.activeSelf)
                {
                    browserController.SetActive(true);
                }
            }
        }

        public void Close()
        {
            if (browserRuning)
            {
                browserRuning = false;
                m_InternetAddress = BrowserBase.instance.Browser_GetUrl(); // save url 
                BrowserBase.instance.Browser_Exit();
            }

            Hide();
        }

        private string m_InternetAddress = string.Empty;

        public void Open(string addr = null)
        {
            Show();

            if(!browserRuning)
            {
                browserRuning = true; // Open Browser Engine
                if(string.IsNullOrEmpty(addr))
                {
                    if(!string.IsNullOrEmpty(m_InternetAddress))
                    {
                        addr = m_InternetAddress;
                    }
                    else
                    {
                        addr = VrPlayer.Environment.EnvironmentVariable.homePageAddress;
                    }
                }
                m_BrowserPanel.loadUrlAddress(addr);

                InitParams param;
                VrPlayer.DatabaseHelper.UserSettingRecord userSettingRecord = VrPlayer.DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
                param.mode = (UserAgent)userSettingRecord.UserAgent;

                if(!string.IsNullOrEmpty(addr))
                {
                    param.urlAddress = addr;
                }
                else
                {
                    param.urlAddress = string.Empty;
                }

                BrowserBase.instance.Browser_Init(param);
                addressField.text = addr;
            }
        }


    }
}
