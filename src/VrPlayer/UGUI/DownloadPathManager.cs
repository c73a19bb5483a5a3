/*
 * Commits the chosen download folder in two clicks. The first click turns the label into a confirm
 * prompt; the second saves the path and restores the label. Saving appends MMDownload when the
 * path lacks it, updates the environment variable, creates the folder, writes the path to the
 * first user-setting record, and two seconds later reselects the last mutex menu option. Disabling
 * the object resets the prompt.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.DatabaseHelper;
using VrPlayer.Environment;
using VrPlayer.Front;

namespace VrPlayer.UGUI
{
    public class DownloadPathManager : MonoBehaviour
    {
        //--------------------------------------------------Description-------------------------------------------------------

        //--------------------------------------------------Description-------------------------------------------------------

        //-----------------------------------------------------Variables-----------------------------------------------------
        public Text             pathSetContext = null;
        /// <summary>
        /// True between the first click and the confirming second click.
        /// </summary>
        bool                    isConfirm = false;

        private DownloadPathController downloadPath = null;
        //-----------------------------------------------------Variables-----------------------------------------------------

        //-----------------------------------------------------Logic---------------------------------------------------------
        private void Start()
        {
            downloadPath = GetComponentInChildren<DownloadPathController>();
        }

        public void OnClick(PointerEventData data)
        {
            if (!isConfirm)
            {
                pathSetContext.text = MenuOptionString.m_CurrentLanguage.confirm;
                isConfirm = true;
                this.gameObject.SetActive(true);
                return;
            }

            ConfirmHandler();

            pathSetContext.text = MenuOptionString.m_CurrentLanguage.downloadSetting;
            isConfirm = false;
        }

        void ConfirmHandler()
        {
            string setPath = downloadPath.addressString;

            // update or insert info  to database and Environment's variable
            if (!string.IsNullOrEmpty(setPath))
            {
                // The check is a substring test, so any path containing MMDownload anywhere is
                // kept as is. "/sdcard/Movies" becomes "/sdcard/Movies/MMDownload".
                if (!setPath.Contains("MMDownload"))
                {
                    setPath += Path.DirectorySeparatorChar + "MMDownload";
                }
                EnvironmentVariable.downloadPath = setPath;

                if (!Directory.Exists(setPath))
                    Directory.CreateDirectory(setPath);

                // The first user-setting record is updated in place rather than a new record being
                // added.
                UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
                record.DownloadPath = setPath;
                DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(record);
            }

            // Auto resume last mutex menu option after 2s
            StartCoroutine("ResumeLastMenu");
        }

        IEnumerator ResumeLastMenu()
        {
            yield return new WaitForSeconds(2);

            BrowserMutexButton.lastSelected.SetAsSelected();
        }

        private void OnDisable()
        {
            // Resetting here means the next opening starts again at the first click.
            pathSetContext.text = MenuOptionString.m_CurrentLanguage.downloadSetting;
            isConfirm = false;
        }
        //-----------------------------------------------------Logic---------------------------------------------------------
    }
}
