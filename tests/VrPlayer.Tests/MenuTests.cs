// Tests of the menus: navigation and tabs, all videos, local folders, recent list, the settings panel, language,
// aspect and background, factory reset, toasts.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.alnelix.mediaplayeradapter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRTK;
using VrPlayer.DatabaseHelper;
using VrPlayer.Environment;
using VrPlayer.Example;
using VrPlayer.Front;
using VrPlayer.Input;
using VrPlayer.Library;
using VrPlayer.PlayController;
using VrPlayer.UGUI;
using VrPlayer.Views;
using Xunit;
using Db = VrPlayer.DatabaseHelper.DatabaseHelper;

namespace VrPlayer.Tests
{
    public class MenuTests : TestScene
    {
        // A later start (the database file exists, so the main menu is on top).
        public MenuTests() : base(false)
        {
            LaterStart();
        }

        private static string Top
        {
            get { return ViewRoot.GetCurrentUiName(); }
        }

        private static void Start()
        {
            Build();
            Frames(10);
        }

        // The pointer events here name their target as the pressed object (the settings lists read it); a tap, an up
        // and a click run two frames after theirs.
        private static PointerEventData Pressed(GameObject target)
        {
            return new PointerEventData(EventSystem.current) { pointerPress = target };
        }

        private static void Send<T>(GameObject target, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
        {
            TestScene.Send(target, function, Pressed(target));
        }

        private static void Tap(GameObject row)
        {
            Tap(row, Pressed(row));
            Frames(2);
        }

        private static void Up(GameObject button)
        {
            Send(button, ExecuteEvents.pointerUpHandler);
            Frames(2);
        }

        private static void Click(GameObject button)
        {
            Click(button, Pressed(button));
            Frames(2);
        }

        private static GameObject Find(GameObject root, string path)
        {
            return root.transform.Find(path).gameObject;
        }

        private static string Text(GameObject root, string path)
        {
            return root.transform.Find(path).GetComponent<Text>().text;
        }

        private static List<string> Playlist
        {
            get { return UGUI_PlayerController.playContext.playList.Select(p => p.path).ToList(); }
        }

        private static void BackKey()
        {
            EngineHost.SetKey(KeyCode.Escape, true);
            Frames(1);
            EngineHost.SetKey(KeyCode.Escape, false);
            Frames(30);
        }

        private static UserSettingRecord User
        {
            get { return Db.UserSetting_GetFirstRecord(); }
        }

        private static void History(string file, string time, uint downloading = 0)
        {
            PlayHistory history = new PlayHistory();
            history.InsertRecord(new PlayHistoryRecord { FileName = file, PlayTime = time, Downloading = downloading });
            history.Close();
        }

        [Fact]
        public void BackKeyViewsHeaderAndTabsNavigate()
        {
            Start();
            Assert.Equal("UGUI_MainMenu", Top);
            int quits = OVRManager.confirmQuitRequests;
            BackKey();
            Assert.Equal(quits + 1, OVRManager.confirmQuitRequests);

            Click(Find(SceneBuilder.MainMenuView, "Setting"));
            Assert.Equal("UGUI_Setting", Top);
            Assert.False(SceneBuilder.MainMenuView.activeSelf);
            ViewRoot.instance.OnClickUi(new UGUI_ConfirmationContext());
            Assert.Equal("UGUI_Confirmation", Top);
            BackKey();
            Assert.Equal("UGUI_Setting", Top);
            ViewRoot.instance.OnClickUi(new UGUI_ConfirmationContext());
            ViewRoot.instance.Header();
            Assert.Equal("UGUI_MainMenu", Top);
            Assert.True(SceneBuilder.MainMenuView.activeSelf);
            Assert.False(SceneBuilder.SettingView.activeSelf || SceneBuilder.ConfirmationView.activeSelf);
            Assert.Equal(quits + 1, OVRManager.confirmQuitRequests);

            // A key held past 0.75 s is no press.
            Click(Find(SceneBuilder.MainMenuView, "Setting"));
            EngineHost.SetKey(KeyCode.Escape, true);
            Frames(60);
            EngineHost.SetKey(KeyCode.Escape, false);
            Frames(30);
            Assert.Equal("UGUI_Setting", Top);
            ViewRoot.instance.Header();

            Assert.True(SceneBuilder.VideoPanel.activeSelf);
            Assert.False(SceneBuilder.LocalPanel.activeSelf);
            Up(SceneBuilder.LocalTab);
            Assert.True(SceneBuilder.LocalPanel.activeSelf);
            Assert.False(SceneBuilder.VideoPanel.activeSelf);
            Assert.True(SceneBuilder.LocalTab.GetComponent<MutexButton>().selected);
            Assert.False(SceneBuilder.VideoTab.GetComponent<MutexButton>().selected);
            Up(SceneBuilder.InternetTab);
            Assert.True(SceneBuilder.InternetPanel.activeSelf);
            Assert.False(SceneBuilder.LocalPanel.activeSelf);
            Assert.True(SceneBuilder.InternetTab.GetComponent<MutexButton>().selected);
            Assert.False(SceneBuilder.LocalTab.GetComponent<MutexButton>().selected);
            Up(SceneBuilder.VideoTab);
            Assert.True(SceneBuilder.VideoPanel.activeSelf);
            Assert.False(SceneBuilder.InternetPanel.activeSelf);
        }

        [Fact]
        public void PointerShownWhileAViewIsUpAndClicksOutsideHideThePlayerOrOpenTheBrowser()
        {
            string a = Videos("a.mp4") + "/a.mp4";
            Start();
            Assert.True(PointerController.IsActivation());
            Tap(Row(SceneBuilder.VideoPanel, a));
            Frames(10);
            VRTK_ControllerEvents right = SceneBuilder.RightController.GetComponent<VRTK_ControllerEvents>();
            right.OnTriggerPressed(new ControllerInteractionEventArgs());
            right.OnTriggerReleased(new ControllerInteractionEventArgs());
            Frames(15);
            Assert.False(SceneBuilder.PlayerView.activeSelf);
            Assert.False(PointerController.IsActivation());
            right.OnTriggerPressed(new ControllerInteractionEventArgs());
            Frames(15);
            Assert.True(SceneBuilder.PlayerView.activeSelf);
            Assert.True(PointerController.IsActivation());

            // On the main menu a click outside goes to the browser panel while the browser screen is the one shown,
            // from the controller that holds the pointer (its touchpad takes it from the headset).
            ViewRoot.instance.Header();
            EnvironmentVariable.screenType = "BROWSER";
            right.OnTriggerPressed(new ControllerInteractionEventArgs());
            Frames(2);
            Assert.Equal("UGUI_MainMenu", Top);
            right.OnTouchpadReleased(new ControllerInteractionEventArgs());
            right.OnTriggerPressed(new ControllerInteractionEventArgs());
            Frames(2);
            Assert.Equal("UGUI_BrowserPanel", Top);
        }

        [Fact]
        public void AllVideosListThumbnailsOnceHoverInfoAndTapPlaysList()
        {
            string dir = Videos("a.mp4", "b.mkv", "notes.txt");
            string a = dir + "/a.mp4", b = dir + "/b.mkv";
            Start();
            Frames(60);
            List<string> rows = Rows(SceneBuilder.VideoPanel).Select(row => row.name).ToList();
            Assert.Equal(EnvironmentVariable.allVideos, rows);
            Assert.Contains(a, rows);
            Assert.Contains(b, rows);
            Assert.DoesNotContain(dir + "/notes.txt", rows);
            LocalVideoRecord record = Db.LocalVideo_GetRecordByFileName(a);
            Assert.Equal(64, record.FileSize);
            Assert.False(string.IsNullOrEmpty(record.ThumbName));
            Assert.True(ThumbnailHelper.instance.ExistThumbnailLocal(a));
            Assert.Equal(15000, NativeMetadataRetriever.Last.thumbnailPosition);
            Assert.NotNull(Find(Row(SceneBuilder.VideoPanel, a), "Image").GetComponent<Image>().sprite.texture);
            Assert.Equal("a.mp4", Text(Row(SceneBuilder.VideoPanel, a), "Strip/Text"));

            // The next start reads the thumbnail from the cache instead of making it again.
            Restart();
            Frames(60);
            Assert.Equal(record.ThumbName, Db.LocalVideo_GetRecordByFileName(a).ThumbName);
            Assert.Single(Db.LocalVideo_GetAllRecords().Where(r => r.FileName == a));
            Assert.NotNull(Find(Row(SceneBuilder.VideoPanel, a), "Image").GetComponent<Image>().sprite);

            GameObject row = Row(SceneBuilder.VideoPanel, b);
            Send(row, ExecuteEvents.pointerEnterHandler);
            Frames(10);
            Assert.Equal(b, Text(SceneBuilder.VideoPanel, "Address/Text"));
            Assert.Equal("b.mkv", Text(SceneBuilder.MediaContext, "MainInfoProgName/Value"));
            Assert.Equal("1920X1080", Text(SceneBuilder.MediaContext, "MainInfoResolutionName/Value"));
            Assert.Equal(string.Format("{0:N}", 30f), Text(SceneBuilder.MediaContext, "MainInfoFrameRateName/Value"));
            Assert.Null(NativeMetadataRetriever.Last.loadedPath);     // the info is unloaded once shown
            Send(row, ExecuteEvents.pointerExitHandler);

            Tap(row);
            Frames(5);
            Assert.Equal("UGUI_PlayerController", Top);
            Assert.Equal(b, NativePlayer.Last.path);
            Assert.Equal(EnvironmentVariable.allVideos, Playlist);
        }

        [Fact]
        public void LocalFoldersBrowseBreadcrumbAndTapPlaysFolder()
        {
            string dir = Videos("a.mp4", "b.mp4", "sub/c.mp4", "notes.txt");
            string folder = Path.GetFileName(dir);
            Start();
            Up(SceneBuilder.LocalTab);
            GameObject list = SceneBuilder.LocalPanel;
            Assert.Contains(dir, Rows(list).Select(row => row.name));
            Assert.Equal(new[] { "File", "sdcard" }, Crumbs());

            Tap(Row(list, dir));
            Assert.Equal(new[] { dir + "/a.mp4", dir + "/b.mp4", dir + "/sub" }, Rows(list).Select(row => row.name));
            Assert.Equal(new[] { "File", "sdcard", folder }, Crumbs());
            Assert.Equal(dir, EnvironmentVariable.defaultPath);
            Assert.Equal("b.mp4", Text(Row(list, dir + "/b.mp4"), "Strip/Text"));

            // The "sdcard" crumb goes back to /sdcard.
            Click(CrumbObjects()[1]);
            Assert.Equal(new[] { "File", "sdcard" }, Crumbs());
            Assert.Contains(dir, Rows(list).Select(row => row.name));

            Tap(Row(list, dir));
            Tap(Row(list, dir + "/b.mp4"));
            Frames(5);
            Assert.Equal("UGUI_PlayerController", Top);
            Assert.Equal(dir + "/b.mp4", NativePlayer.Last.path);
            Assert.Equal(new[] { dir + "/a.mp4", dir + "/b.mp4" }, Playlist);
        }

        // The breadcrumb buttons of the address bar, each nested in the one before.
        private static List<GameObject> CrumbObjects()
        {
            return SceneBuilder.AddressBar.GetComponentsInChildren<Button>().Select(button => button.gameObject).ToList();
        }

        private static List<string> Crumbs()
        {
            return CrumbObjects().Select(crumb => crumb.name).ToList();
        }

        // To the settings and back to the main menu: the recent list, shown again, reads the play history anew.
        private static void ShowRecent()
        {
            ViewRoot.instance.OnClickUi(new UGUI_SettingContext());
            ViewRoot.instance.Header();
            Frames(3);
        }

        [Fact]
        public void RecentListsNewestFirstHoverInfoDeleteAndTapPlays()
        {
            string dir = Videos("a.mp4", "b.mp4", "c.mp4");
            string a = dir + "/a.mp4", b = dir + "/b.mp4", c = dir + "/c.mp4";
            Start();
            History(a, "2020-01-01 10:00:00");
            History(b, "2020-01-02 10:00:00");
            History(c, "2020-01-03 10:00:00", 1);
            ShowRecent();
            GameObject list = SceneBuilder.RecentList;
            Assert.Equal(new[] { b, a }, Rows(list).Select(row => row.name));
            Assert.Equal("b.mp4", Text(Row(list, b), "Strip/Text"));

            // Hover: the delete key shows; the media info comes.
            GameObject row = Row(list, a);
            Send(row, ExecuteEvents.pointerEnterHandler);
            Frames(10);
            Assert.True(Find(row, "DeleteButton").activeSelf);
            Assert.Equal("a.mp4", Text(SceneBuilder.MediaContext, "MainInfoProgName/Value"));
            Assert.Equal("1920X1080", Text(SceneBuilder.MediaContext, "MainInfoResolutionName/Value"));
            Send(row, ExecuteEvents.pointerExitHandler);
            Assert.False(Find(row, "DeleteButton").activeSelf);

            Send(row, ExecuteEvents.pointerEnterHandler);
            Click(Find(row, "DeleteButton"));
            Assert.Equal(new[] { b }, Rows(list).Select(r => r.name));
            Assert.Null(Db.PlayHistory_GetRecordByName(a));

            Tap(Row(list, b));
            Frames(5);
            Assert.Equal("UGUI_PlayerController", Top);
            Assert.Equal(b, NativePlayer.Last.path);
            Assert.Equal(new[] { c, b }, Playlist);
            Assert.False(UGUI_PlayerController.playContext.playList[0].complete);
        }

        [Fact]
        public void RecentRowTappedWhileItsInfoLoadsLeavesTheInfoToTheVideoList()
        {
            string dir = Videos("a.mp4", "b.mp4");
            string a = dir + "/a.mp4", b = dir + "/b.mp4";
            Start();
            History(a, "2020-01-01 10:00:00");
            ShowRecent();
            GameObject row = Row(SceneBuilder.RecentList, a);
            Send(row, ExecuteEvents.pointerEnterHandler);
            Frames(1);    // the row's reader has started, its info not read yet
            Tap(row);
            Assert.Equal("UGUI_PlayerController", Top);

            ViewRoot.instance.Header();
            Frames(3);
            Send(Row(SceneBuilder.VideoPanel, b), ExecuteEvents.pointerEnterHandler);
            Frames(10);
            Assert.Equal("b.mp4", Text(SceneBuilder.MediaContext, "MainInfoProgName/Value"));
        }

        // Plays the file from the video list in side-by-side 3D, then opens the settings over the player.
        private static void PlayThenSettings(string file)
        {
            Tap(Row(SceneBuilder.VideoPanel, file));
            Frames(10);
            Click(Find(SceneBuilder.PlayerView, "UGUI_MainController/Video3DMode"));
            Click(Find(SceneBuilder.PlayerView, "SecondLevel/3DSelect/LeftRight"));
            ViewRoot.instance.OnClickUi(new UGUI_SettingContext());
            Frames(2);
        }

        private static Slider Bar(string name)
        {
            return Find(SceneBuilder.SettingView, name + "Bar").GetComponentInChildren<Slider>();
        }

        private static Transform MainScreen
        {
            get { return SceneBuilder.Environment.transform.Find("PanelScreenController/MainScreen"); }
        }

        [Fact]
        public void SettingsSlidersAndLocksReachPlayerComfirmStoresUserReloads()
        {
            string a = Videos("a.mp4") + "/a.mp4";
            Start();
            PlayThenSettings(a);
            Assert.Equal("UGUI_Setting", Top);
            Bar("Brightness").value = 0.8f;
            Bar("Contrast").value = 0.7f;
            Bar("Tinge").value = 0.6f;
            Bar("Sample").value = 0.9f;
            Material video = MainScreen.GetComponent<Renderer>().materials[0];
            Assert.Equal(1.9f, video.GetFloat("_Brightness"), 3);
            Assert.Equal(1.2f, video.GetFloat("_Contrast"), 3);
            Assert.Equal(1.1f, video.GetFloat("_Saturation"), 3);
            Click(Find(SceneBuilder.SettingView, "ExchangeBox/Lock"));
            Assert.Equal(11, MainScreen.gameObject.layer);    // swapped while the menu shows the video flat
            ProgramSettingRecord program = Db.ProgSetting_GetRecordByFileName(a);
            Assert.Equal(new object[] { 80, 70, 60, 90, true, true },
                new object[] { (int)program.Brightness, (int)program.Contrast, (int)program.Tinge, (int)program.Sample, program.Exchange, program.Modified });

            // The keyboard type is the nine-key one only on the Vive: here its lock stays off.
            Click(Find(SceneBuilder.SettingView, "KeyboardBox/Lock"));
            Assert.Equal(0, User.KeyboardType);
            Assert.Equal(InputMethodMode.WorldKeyboard, VrPlayer.Input.InputMethodManager.m_Instance.methodManager);

            Assert.Equal(50, User.Brightness);
            Up(Find(SceneBuilder.SettingView, "Comfirm"));
            Assert.Equal(new object[] { 80, 70, 60, 90, true }, new object[] { (int)User.Brightness, (int)User.Contrast, (int)User.Tinge, (int)User.Sample, User.Exchange });

            Bar("Brightness").value = 0.2f;
            Assert.Equal(20, Db.ProgSetting_GetRecordByFileName(a).Brightness);
            Scrollbar exchange = Find(SceneBuilder.SettingView, "ExchangeBox/Lock").GetComponent<Scrollbar>();
            Click(exchange.gameObject);
            Frames(20);
            Assert.Equal(0f, exchange.value);
            Up(Find(SceneBuilder.SettingView, "User"));
            Frames(20);
            Assert.Equal(1f, exchange.value);    // the user's eye swap shows on and stays on
            Assert.Equal(0.8f, Bar("Brightness").value, 3);
            Assert.Equal(1.9f, video.GetFloat("_Brightness"), 3);
            Assert.True(Db.ProgSetting_GetRecordByFileName(a).Exchange);    // the user's values, not the ones left before, reach the video's

            Up(Find(SceneBuilder.SettingView, "System"));
            Assert.Equal("UGUI_Confirmation", Top);
        }

        // Opening the settings over a video with its own aspect and eye swap leaves them to it.
        [Fact]
        public void SettingsOverAVideoKeepItsOwnAspectAndEyeSwap()
        {
            string a = Videos("a.mp4") + "/a.mp4";
            Start();
            ProgramSettingRecord own = Db.ProgSetting_GetOrCreatRecordByFileName(a);
            own.Brightness = 80;
            own.Ratio = (int)AspectMode.ASPECE_4_3;
            own.Exchange = true;
            Db.ProgSetting_UpdateRecord(own);

            PlayThenSettings(a);
            ProgramSettingRecord program = Db.ProgSetting_GetRecordByFileName(a);
            Assert.Equal((80, (int)AspectMode.ASPECE_4_3, true), ((int)program.Brightness, program.Ratio, program.Exchange));
            Assert.Equal("4:3", Text(SceneBuilder.SettingView, "RatioBox/Value/Text"));
        }

        [Fact]
        public void LanguagePickRelabelsAndIsStored()
        {
            Start();
            Click(Find(SceneBuilder.MainMenuView, "Setting"));
            Up(Find(SceneBuilder.SettingView, "LanguageBox/Value"));
            Assert.True(SceneBuilder.LanguageBox.activeSelf);
            GameObject list = SceneBuilder.LanguageBox;
            Assert.Equal(MenuOptionString.mappingTable.Keys, Rows(list).Select(row => row.name));
            Assert.Equal("Deutsch", Text(Row(list, "German"), "Text"));

            Tap(Row(list, "German"));
            Assert.False(SceneBuilder.LanguageBox.activeSelf);
            Assert.Equal(LanguageType.German, MenuOptionString.GetCurrentLangType());
            Assert.Equal((int)LanguageType.German, User.Language);
            Assert.Equal("Helligkeit", Text(SceneBuilder.SettingView, "BrightnessBar/SettingBrightnessName"));
            Assert.Equal(MenuOptionString.m_CurrentLanguage.setting, Text(SceneBuilder.SettingView, "SettingHeadlineName"));
            Assert.Equal(MenuOptionString.m_CurrentLanguage.local, Text(SceneBuilder.LocalTab, "MainLocalName"));
            Assert.Equal("Deutsch", Text(SceneBuilder.SettingView, "LanguageBox/Value/Text"));
            Assert.Equal("Meeresboden", Text(SceneBuilder.SettingView, "BackgroundBox/Value/Text"));

            // The next start speaks German.
            Restart();
            Frames(3);
            Assert.Equal("Helligkeit", Text(SceneBuilder.SettingView, "BrightnessBar/SettingBrightnessName"));
        }

        [Fact]
        public void AspectAndBackgroundAppliedAndStored()
        {
            string a = Videos("a.mp4") + "/a.mp4";
            Start();
            PlayThenSettings(a);
            Up(Find(SceneBuilder.SettingView, "RatioBox/Value"));
            Assert.True(SceneBuilder.RatioBox.activeSelf);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.auto, Text(SceneBuilder.RatioBox, "Aspect_Auto/Label"));
            Up(Find(SceneBuilder.RatioBox, "Aspect_221"));
            Frames(10);
            Assert.False(SceneBuilder.RatioBox.activeSelf);
            Assert.Equal("2.2:1", Text(SceneBuilder.SettingView, "RatioBox/Value/Text"));
            Assert.Equal(3, Db.ProgSetting_GetRecordByFileName(a).Ratio);
            Assert.Equal(2.21f, Mathf.Abs(MainScreen.localScale.x / MainScreen.localScale.y), 3);

            Up(Find(SceneBuilder.SettingView, "BackgroundBox/Value"));
            GameObject list = SceneBuilder.BackgroundBox;
            Assert.Equal(SystemDefaultConfig.backgroundsName, Rows(list).Select(row => row.name));
            Tap(Row(list, "Garden"));
            Assert.False(SceneBuilder.BackgroundBox.activeSelf);
            Assert.Equal("Garden", BackgroundSwitch.curBackground);
            Assert.True(Find(SceneBuilder.Initialise, "Garden").activeSelf);
            Assert.False(Find(SceneBuilder.Initialise, "Seafloor").activeSelf);
            Assert.Equal("Garden", User.Background);
            Assert.Equal("Garden", Text(SceneBuilder.SettingView, "BackgroundBox/Value/Text"));
        }

        [Fact]
        public void FactoryResetRemakesDatabaseAndGoesHomeNegativeGoesBack()
        {
            string a = Videos("a.mp4") + "/a.mp4";
            Start();
            History(a, "2020-01-01 10:00:00");
            UserSettingRecord user = User;
            user.Brightness = 80;
            Db.UserSetting_UpdateRecord(user);
            Vector3 home = MainScreen.position;
            MainScreen.position = home + new Vector3(0, 3, 0);
            Click(Find(SceneBuilder.MainMenuView, "Setting"));
            Up(Find(SceneBuilder.SettingView, "System"));
            Assert.Equal("UGUI_Confirmation", Top);
            Up(Find(SceneBuilder.ConfirmationView, "Negative"));
            Assert.Equal("UGUI_Setting", Top);
            Assert.NotNull(Db.PlayHistory_GetRecordByName(a));

            Up(Find(SceneBuilder.SettingView, "System"));
            Up(Find(SceneBuilder.ConfirmationView, "Definite"));
            Assert.Equal("UGUI_MainMenu", Top);
            Assert.Null(Db.PlayHistory_GetRecordByName(a));
            Assert.Equal(50, User.Brightness);
            Assert.True(home == MainScreen.position);
        }

        [Fact]
        public void MissingFileInRecentShowsToastForTwoSeconds()
        {
            string gone = Videos() + "/gone.mp4";
            Start();
            History(gone, "2020-01-01 10:00:00");
            ShowRecent();
            Tap(Row(SceneBuilder.RecentList, gone));
            Frames(6);
            Assert.True(Message.gameObject.activeSelf);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.filePrompt, Message.text);
            Assert.Equal("UGUI_MainMenu", Top);
            Frames(120);
            Assert.False(Message.gameObject.activeSelf);
        }

        [Fact]
        public void LocalFoldersRootCrumbThenTapOpensFolderUnderStorage()
        {
            string dir = Videos("a.mp4", "sub/c.mp4");
            string folder = Path.GetFileName(dir);
            Start();
            Up(SceneBuilder.LocalTab);
            GameObject list = SceneBuilder.LocalPanel;
            Click(CrumbObjects()[0]);
            Assert.Equal(new[] { "File" }, Crumbs());

            Tap(Row(list, dir));
            Tap(Row(list, dir + "/sub"));
            Assert.Equal(new[] { dir + "/sub/c.mp4" }, Rows(list).Select(row => row.name));
            Assert.Equal(new[] { "File", "sdcard", folder, "sub" }, Crumbs());

            // The folder's crumb goes back to it.
            Click(CrumbObjects()[2]);
            Assert.Equal(new[] { dir + "/a.mp4", dir + "/sub" }, Rows(list).Select(row => row.name));
            Assert.Equal(dir, EnvironmentVariable.defaultPath);
        }

        // The start's own pointer (Program's clicks by name) picks a language from the settings' list.
        [Fact]
        public void StartsPointerPicksALanguageFromTheSettingsList()
        {
            Start();
            foreach (string name in new[] { "Setting", "LanguageBox/Value", "German" })
            {
                Program.Click(name);
                Frames(2);
            }
            Assert.False(SceneBuilder.LanguageBox.activeSelf);
            Assert.Equal(LanguageType.German, MenuOptionString.GetCurrentLangType());
            Assert.Equal((int)LanguageType.German, User.Language);
        }

        // The controller's menu button: a short press goes back one view, a press held past 2 s goes to the header.
        [Fact]
        public void ControllerMenuButtonGoesBackOrToTheHeader()
        {
            Start();
            VRTK_ControllerEvents right = SceneBuilder.RightController.GetComponent<VRTK_ControllerEvents>();
            Click(Find(SceneBuilder.MainMenuView, "Setting"));
            Up(Find(SceneBuilder.SettingView, "System"));
            Assert.Equal("UGUI_Confirmation", Top);
            right.OnButtonTwoPressed(new ControllerInteractionEventArgs());
            right.OnButtonTwoReleased(new ControllerInteractionEventArgs());
            Frames(3, 0.1f);
            Assert.Equal("UGUI_Setting", Top);

            right.OnButtonTwoPressed(new ControllerInteractionEventArgs());
            Frames(25, 0.1f);
            right.OnButtonTwoReleased(new ControllerInteractionEventArgs());
            Frames(3, 0.1f);
            Assert.Equal("UGUI_MainMenu", Top);
            Assert.True(SceneBuilder.MainMenuView.activeSelf);
        }

        [Fact]
        public void ViveStartOffersNineKeysAndKeepsThemAtTheNextStart()
        {
            ViveNineKeys();
            Assert.Equal(1, User.KeyboardType);

            Restart();
            Frames(10);
            Up(SceneBuilder.InternetTab);
            Click(Find(SceneBuilder.BrowserPage, "BrowserAddressInput/Address"));
            Assert.True(SceneBuilder.LeftKeyboard.activeInHierarchy);    // the address field shows the keys on the hand
            Assert.False(SceneBuilder.WorldKeyboard.activeSelf);
            Click(Find(SceneBuilder.MainMenuView, "Setting"));
            Assert.True(Find(SceneBuilder.SettingView, "KeyboardBox/Lock").GetComponent<SliderLock>().GetSliderStatus());
        }
    }
}
