// Tests of the start: app start, first-run setup, the entitlement check, SDK detection.
using System.IO;
using System.Linq;
using MoleMole;
using SQLite;
using UnityEngine;
using UnityEngine.UI;
using VRTK;
using VrPlayer.Browser;
using VrPlayer.DatabaseHelper;
using VrPlayer.Environment;
using VrPlayer.Example;
using VrPlayer.Front;
using VrPlayer.Input;
using VrPlayer.SDK;
using VrPlayer.UGUI;
using VrPlayer.Views;
using Xunit;
using Db = VrPlayer.DatabaseHelper.DatabaseHelper;

namespace VrPlayer.Tests
{
    public class StartTests : TestScene
    {
        public StartTests() : base(false)
        {
        }

        private static string LanguageLabel()
        {
            return SceneBuilder.LanguageSetting.transform.Find("Background/FactoryLanguageName").GetComponent<Text>().text;
        }

        [Fact]
        public void FirstStartCreatesDatabaseListsVideosAndShowsLanguagePanel()
        {
            string dir = SdcardFolder();
            File.WriteAllBytes(dir + "/clip.mp4", new byte[16]);
            File.WriteAllText(dir + "/notes.txt", "x");
            Build();
            Frames(10);

            using (SQLiteConnection db = new SQLiteConnection(Path.Combine(DataDir, "PlayerSqlite.db")))
            {
                Assert.Equal(7, db.QueryScalars<string>("select name from sqlite_master where type='table' and name not like 'sqlite_%'").Count);
            }
            UserSettingRecord setting = Db.UserSetting_GetFirstRecord();
            Assert.Equal(SystemDefaultConfig.systemSetting.Background, setting.Background);
            Assert.Equal(SystemDefaultConfig.systemSetting.Volume, setting.Volume);
            Assert.Equal(50, setting.Brightness);
            Assert.Contains(dir + "/clip.mp4", EnvironmentVariable.allVideos);
            Assert.DoesNotContain(dir + "/notes.txt", EnvironmentVariable.allVideos);
            Assert.True(SceneBuilder.LanguageSetting.activeInHierarchy);
            Assert.Equal(MenuOptionString.mappingTable.Count, SceneBuilder.LanguageSetting.GetComponent<UGUI_FactorySetting>().items.Count);
            Assert.Equal(string.Empty, ViewRoot.GetCurrentUiName());
            Assert.False(SceneBuilder.ViewRootObject.GetComponent<InputMethodManager>().enabled);
        }

        [Fact]
        public void NextStartPurgesVanishedVideosAppliesSettingsAndOpensMenuAndBrowser()
        {
            string dir = SdcardFolder();
            string kept = dir + "/kept.mp4", gone = dir + "/gone.mp4";
            File.WriteAllBytes(kept, new byte[16]);
            Build();
            Frames(2);
            string english = MenuOptionString.m_CurrentLanguage.language;
            foreach (string file in new[] { kept, gone })
            {
                Db.LocalVideo_InsertRecord(new LocalVideoRecord { FileName = file });
                bool inserted = false;
                Db.PlayHistory_GetOrCreateRecordByFileName(file, ref inserted);
                Db.ProgSetting_GetOrCreatRecordByFileName(file);
            }
            UserSettingRecord setting = Db.UserSetting_GetFirstRecord();
            setting.Language = (int)LanguageType.German;
            setting.Background = "Garden";
            Db.UserSetting_UpdateRecord(setting);

            Restart();
            Frames(30);

            Assert.Null(Db.LocalVideo_GetRecordByName(gone));
            Assert.Null(Db.PlayHistory_GetRecordByName(gone));
            Assert.Null(Db.ProgSetting_GetRecordByFileName(gone));
            Assert.NotNull(Db.LocalVideo_GetRecordByName(kept));
            Assert.NotNull(Db.PlayHistory_GetRecordByName(kept));
            Assert.NotEqual(english, MenuOptionString.m_CurrentLanguage.language);
            Assert.Equal("Garden", BackgroundSwitch.curBackground);
            Assert.True(SceneBuilder.Initialise.transform.Find("Garden").gameObject.activeSelf);
            Assert.False(SceneBuilder.Initialise.transform.Find("Seafloor").gameObject.activeSelf);
            Assert.Equal("/sdcard", Db.UserSetting_GetFirstRecord().DownloadPath);
            Assert.Same(SceneBuilder.MainMenuView, ContextManager.Instance.GetHeader());
            Assert.Equal("UGUI_MainMenu", ViewRoot.GetCurrentUiName());
            Assert.True(SceneBuilder.MainMenuView.activeInHierarchy);
            Assert.False(SceneBuilder.LanguageSetting.activeSelf);
            Assert.True(SceneBuilder.ViewRootObject.GetComponent<InputMethodManager>().enabled);
            Assert.True(BrowserControl.instance.running);
            Assert.Equal(EnvironmentVariable.homePageAddress, BrowserBase.instance.Browser_GetUrl());
        }

        [Fact]
        public void PickingALanguageStoresItFillsLabelsAndStartsMenu()
        {
            Build();
            Frames(10);
            string englishLabel = LanguageLabel();
            GameObject german = SceneBuilder.LanguageSetting.GetComponent<UGUI_FactorySetting>().items.First(i => i.name == "German");
            Tap(german);
            Click(SceneBuilder.LanguageSetting.transform.Find("Background/GoToNext").gameObject);
            Frames(5);

            UserSettingRecord setting = Db.UserSetting_GetFirstRecord();
            Assert.Equal((int)LanguageType.German, setting.Language);
            Assert.Equal("/sdcard" + Path.DirectorySeparatorChar + "MMDownload", setting.DownloadPath);
            Assert.NotEqual(englishLabel, LanguageLabel());
            Assert.Equal(MenuOptionString.m_CurrentLanguage.language, LanguageLabel());
            Assert.False(SceneBuilder.LanguageSetting.activeSelf);
            Assert.Equal("UGUI_MainMenu", ViewRoot.GetCurrentUiName());
            Assert.True(BrowserControl.instance.running);
            Assert.True(SceneBuilder.ViewRootObject.GetComponent<InputMethodManager>().enabled);
        }

        [Fact]
        public void DownloadFolderSetupStoresPathCreatesFolderAndStartsMenu()
        {
            string dir = SdcardFolder();
            Build();
            Frames(10);
            SceneBuilder.DownloadSetting.SetActive(true);
            Frames(2);
            Tap(Row(SceneBuilder.DownloadSetting.transform.Find("Scroll View").gameObject, dir));
            Frames(3);
            Assert.Equal(dir, SceneBuilder.DownloadSetting.GetComponentInChildren<DownloadPathController>().addressString);
            Click(SceneBuilder.DownloadSetting.transform.Find("Background/GoToNext").gameObject);
            Frames(150, 0.02f);

            string path = dir + Path.DirectorySeparatorChar + "MMDownload";
            Assert.Equal(path, Db.UserSetting_GetFirstRecord().DownloadPath);
            Assert.Equal(path, EnvironmentVariable.downloadPath);
            Assert.True(Directory.Exists(path));
            Assert.False(SceneBuilder.DownloadSetting.activeSelf);
            Assert.Equal("UGUI_MainMenu", ViewRoot.GetCurrentUiName());
            Assert.True(BrowserControl.instance.running);
        }

        [Fact]
        public void DownloadFolderSetupWithoutPathShowsPromptAndStays()
        {
            Build();
            Frames(10);
            SceneBuilder.DownloadSetting.SetActive(true);
            Frames(2);
            SceneBuilder.DownloadSetting.GetComponentInChildren<DownloadPathController>().addressString = string.Empty;
            Click(SceneBuilder.DownloadSetting.transform.Find("Background/GoToNext").gameObject);
            Frames(5, 0.05f);

            Assert.Equal(MenuOptionString.m_CurrentLanguage.downloadPrompt, Message.text);
            Assert.True(Message.gameObject.activeSelf);
            Assert.True(string.IsNullOrEmpty(Db.UserSetting_GetFirstRecord().DownloadPath));
            Assert.True(SceneBuilder.DownloadSetting.activeSelf);
            Assert.Equal(string.Empty, ViewRoot.GetCurrentUiName());
        }

        [Fact]
        public void EntitlementIsRefusedShowsNoticeAndQuitsAfterEightSeconds()
        {
            Build();
            GameObject check = new GameObject("OculusEntitlementCheck");
            GameObject notice = new GameObject("ExtraNotice", typeof(Text));
            notice.SetActive(false);
            check.AddComponent<OculusEntitlementCheck>().extraNotice = notice;
            while (!notice.activeSelf && Time.time < 2f)
            {
                Frames(1, 0.1f);
            }
            Assert.True(notice.activeSelf);

            Assert.Equal(" User is NOT entitled ", notice.GetComponent<Text>().text);
            Frames(79, 0.1f);
            Assert.False(EngineHost.QuitRequested);
            Frames(2, 0.1f);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void SdkSetupSetsDeviceTypeAndControllerPartsArePlaced()
        {
            Build();
            Assert.False(SDK_Manager.instance.hasSetup);
            Frames(3);

            Assert.True(SDK_Manager.instance.hasSetup);
            Assert.Equal(PlatformDeviceType.OCULUS_GEAR, SDK_Manager.instance.platformDevice);
            Transform left = SceneBuilder.LeftController.transform, right = SceneBuilder.RightController.transform;
            Assert.Equal(new Vector3(0.0050f, 0.0094f, -0.0243f), left.Find("RadialMenu").localPosition);
            Assert.Equal(new Vector3(-43f, -94.2f, 0.57f), right.Find("ControllerTooltips/TriggerTooltip/TooltipCanvas/Menu").localPosition);
            Assert.Equal(new Vector2(60, 60), ((RectTransform)left.Find("ControllerTooltips/TriggerTooltip/TooltipCanvas/Menu")).sizeDelta);
            Assert.True(left.Find("RadialMenu/RadialMenuUI/Panel").gameObject.activeSelf);

            VRTK_SDKManager sdk = VRTK_SDKManager.instance;
            sdk.TryLoadSDKSetup(1, false, sdk.setups);
            Assert.Equal(PlatformDeviceType.OCULUS_RIFT, SDK_Manager.instance.platformDevice);
        }

        [Fact]
        public void ControllerPartsWaitForAKnownDevice()
        {
            Build();
            VRTK_SDKManager sdk = VRTK_SDKManager.instance;
            sdk.autoLoadSetup = false;
            SceneBuilder.Add(SceneBuilder.Rig, "Simulator", typeof(VRTK_SDKSetup));
            sdk.TryLoadSDKSetup(0, false, SceneBuilder.Rig.transform.Find("Simulator").GetComponent<VRTK_SDKSetup>());
            Frames(3);

            Assert.True(SDK_Manager.instance.hasSetup);
            Assert.Equal(PlatformDeviceType.INVALID, SDK_Manager.instance.platformDevice);
            Assert.False(SceneBuilder.LeftController.transform.Find("RadialMenu/RadialMenuUI/Panel").gameObject.activeSelf);
            Assert.Equal(Vector3.zero, SceneBuilder.LeftController.transform.Find("RadialMenu").localPosition);
        }

        [Fact]
        public void RuntimeFollowsTheShownScreenAndSavesTheLayoutOnPause()
        {
            Build();
            Frames(5);
            foreach (Transform screen in SceneBuilder.Environment.transform)
            {
                screen.gameObject.SetActive(screen.name == "CurveScreenController");
            }
            Frames(20);
            Assert.Equal("CURVE", EnvironmentVariable.screenType);

            EngineHost.SendApplicationPause(true);
            UserSettingRecord setting = Db.UserSetting_GetFirstRecord();
            Assert.Equal("CURVE", setting.ScreenType);
            Assert.Equal(EnvironmentVariable.screenPosInfo, setting.ScreenPosInfo);
            Assert.Equal(12, EnvironmentRuntime.instance.GetScreenPosParamsFromString().Length);
            Assert.Equal(6, EnvironmentRuntime.instance.GetScreenSizeParamsFromString().Length);
        }

        [Fact]
        public void DownloadFolderSetupRootCrumbThenTapOpensFolderUnderStorage()
        {
            string dir = SdcardFolder();
            Directory.CreateDirectory(dir + "/inner");
            Build();
            Frames(10);
            SceneBuilder.DownloadSetting.SetActive(true);
            Frames(2);
            Transform field = SceneBuilder.DownloadSetting.transform.Find("AddressField");
            GameObject grid = SceneBuilder.DownloadSetting.transform.Find("Scroll View").gameObject;
            Click(field.Find("File").gameObject);
            Frames(3);

            Tap(Row(grid, dir));
            Frames(3);
            Tap(Row(grid, dir + "/inner"));
            Frames(3);
            Assert.NotNull(field.Find("File/sdcard/" + Path.GetFileName(dir) + "/inner"));
            Click(SceneBuilder.DownloadSetting.transform.Find("Background/GoToNext").gameObject);
            Frames(150, 0.02f);
            Assert.Equal(dir + "/inner/MMDownload", Db.UserSetting_GetFirstRecord().DownloadPath);
        }
    }
}
