/*
 * Startup script that prepares thumbnail storage and the database tables, then loads the stored
 * user settings into EnvironmentVariable. When the tables already existed, it restores the
 * language, background and download path and opens the start menu and the home page. Otherwise it
 * shows the language setting screen, which finishes that setup itself. Player and browser settings
 * are applied from coroutines that wait for PlayControl and BrowserControl to exist.
 */
using UnityEngine;
using System.Collections;
using VrPlayer.DatabaseHelper;
using VrPlayer.Front;
using VrPlayer.Views;
using VrPlayer.Browser;
using VrPlayer.Library;
using VrPlayer.PlayController;
using VrPlayer.Input;
using VrPlayer.Environment;

namespace VrPlayer.UGUI
{
    public class UGUI_Initialise  : BackgroundSwitch
    {
        public GameObject uiCanvas;
        public GameObject languageSetting;
        public GameObject downloadSetting;

        protected override void Awake()
        {
            DBTableCreate table = null;
            bool hasInstanced = false;

            base.Awake();

            // Save thumbnail images in local directory
            ThumbnailHelper.instance = ThumbnailHelper.DefaultBrowserInstance(EnvironmentVariable.persistentDataPath);
            ThumbnailHelper.instance.CreateBaseDirectory();

            table = new DBTableCreate();
            // Read before TableInstance runs, so the result reflects the state from before tables
            // are created here.
            hasInstanced = table.Instanced();
            table.TableInstance();
            uiCanvas.SetActive(true);

            //初始化本地配置字段
            UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            EnvironmentVariable.defaultPath = record.DefaultPath;
            string toDlPath = "/sdcard" + System.IO.Path.DirectorySeparatorChar + "MMDownload";
            // The download path is set to this fixed location whatever the record holds.
            EnvironmentVariable.downloadPath = toDlPath;
            EnvironmentVariable.screenPosInfo = record.ScreenPosInfo;
            EnvironmentVariable.screenSizeInfo = record.ScreenSizeInfo;
            EnvironmentVariable.screenType = record.ScreenType;
            EnvironmentVariable.volume = record.Volume;

            // Player settings are applied once PlayControl.instance exists; the coroutine polls
            // every 0.1 seconds.
            StartCoroutine("SetPlayerConfiguration");
            PlayController.MediaInfo mediaInfoController = PlayController.MediaInfo.GetMediaInfoController();
            EnvironmentVariable.allVideos = mediaInfoController.GetMeidaList();

            if (hasInstanced)
            {
                table.DeleteInvalidRecord();

                bool showMirror = record.ShowMirror == 1 ? true : false;
                MenuOptionString.ChooseLanguage((LanguageType)record.Language);   // for ui

                BackgroundSwitch.SetBackground(record.Background);

                if(string.IsNullOrEmpty(record.DownloadPath)) {
                    record.DownloadPath = "/sdcard";
                    DatabaseHelper.DatabaseHelper.UserSetting_UpdateRecord(record);
                }
                ViewRoot.StartMenu();

                // The home page opens only once BrowserControl.instance exists; OpenBrowserScreen
                // checks again every frame.
                StartCoroutine("OpenBrowserScreen");
                languageSetting.transform.GetComponentInParent<InputMethodManager>().enabled = true;
            }
            else
            {
                // First start: the language screen later stores the language and opens the menu
                // and the home page.
                languageSetting.SetActive(true);
                BackgroundSwitch.SetBackground(BackgroundSwitch.curBackground);    // set default background
            }
        }

        IEnumerator SetPlayerConfiguration() {
            while (PlayControl.instance == null) {
                yield return new WaitForSeconds(0.1f);
            }
            UserSettingRecord record = DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
            // Volume, brightness, contrast and saturation come from the record read at this point,
            // not the one read in Awake.
            if (record != null) {
                PlayControl.instance.SetVolume(record.Volume);
                PlayControl.instance.SetBrightness(record.Brightness);
                PlayControl.instance.SetContrast(record.Contrast);
                PlayControl.instance.SetSaturation(record.Tinge);
            }
        }

        IEnumerator OpenBrowserScreen() {
            while (BrowserControl.instance == null) {
                yield return null;
            }
            BrowserControl.instance.Open(EnvironmentVariable.homePageAddress);
        }
    }
}
