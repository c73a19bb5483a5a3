/*
 * First-run download folder step. OnEnable wires the "Background/GoToNext" button to NextHandler
 * and OnDisable unwires it, so re-enabling does not stack listeners. A non-empty chosen path is
 * normalised, saved to the environment and to the first user setting record, and created on disk.
 * A coroutine then opens the browser on the home page and hides this screen. An empty path only
 * shows a prompt.
 */
namespace VrPlayer.UGUI
{
    using System.IO;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using VrPlayer.Browser;
    using VrPlayer.DatabaseHelper;
    using VrPlayer.Environment;
    using VrPlayer.Front;
    using VrPlayer.Input;
    using VrPlayer.Library;
    using VrPlayer.Views;

    public class FactoryDownloadPathSetting : MonoBehaviour
    {

        private const string nextStr = "Background/GoToNext";

        private Button m_Button;
        private DownloadPathController downloadController;

        private void Awake()
        {
            downloadController = GetComponentInChildren<DownloadPathController>();
        }

        private void OnEnable()
        {
            Transform buttonTransform = transform.Find(nextStr);

            if (buttonTransform != null)
            {
                m_Button = buttonTransform.GetComponentInChildren<Button>();
                if (m_Button != null)
                {
                    m_Button.onClick.AddListener(NextHandler);
                }
            }
        }

        private void OnDisable()
        {
            if (m_Button != null)
            {
                m_Button.onClick.RemoveListener(NextHandler);
            }
        }

        private void NextHandler()
        {
            string downloadPath = downloadController.addressString;

            if (!string.IsNullOrEmpty(downloadPath))
            {
                // Example: "/sdcard" becomes "/sdcard/MMDownload" where the separator is '/'. Any
                // path that already contains "MMDownload" anywhere is kept as it is.
                if (!downloadPath.Contains("MMDownload"))
                {
                    downloadPath += Path.DirectorySeparatorChar + "MMDownload";
                }

                EnvironmentVariable.downloadPath = downloadPath;

                var record = DatabaseHelper.UserSetting_GetFirstRecord();

                record.DownloadPath = downloadPath;
                DatabaseHelper.UserSetting_UpdateRecord(record);


                if (!Directory.Exists(downloadPath))
                {
                    Directory.CreateDirectory(downloadPath);
                }

                StartCoroutine("OpenBrowserScreen");
            }
            else
            {
                MessageBoxHelper.instance.DisplayMessage(MenuOptionString.m_CurrentLanguage.downloadPrompt);
            }
        }

        IEnumerator OpenBrowserScreen()
        {
            // The do-while waits at least 2 seconds even when the browser already exists, then
            // keeps polling every 2 seconds until it does.
            do
            {
                yield return new WaitForSeconds(2.0f);
            } while (BrowserControl.instance == null);

            BrowserControl.instance.Open(EnvironmentVariable.homePageAddress);
            ViewRoot.StartMenu();

            GetComponentInParent<InputMethodManager>().enabled = true;
            // Deactivating this object also runs OnDisable, which removes the button listener.
            this.gameObject.SetActive(false);

        }

    }

}
