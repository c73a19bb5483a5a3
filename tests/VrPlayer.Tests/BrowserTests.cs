// Tests of the browser: open and toolbar, page touch, history, bookmarks, typed addresses, keyboard into page fields,
// user agent, mirror prompt; pages come from the test's web server through the WebView stand-in.
using System;
using System.IO;
using System.Linq;
using com.alnelix.vrbrowser;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VRTK;
using VrPlayer.Browser;
using VrPlayer.DatabaseHelper;
using VrPlayer.Example;
using VrPlayer.Front;
using VrPlayer.UGUI;
using VrPlayer.Views;
using Xunit;
using Db = VrPlayer.DatabaseHelper.DatabaseHelper;

namespace VrPlayer.Tests
{
    public class BrowserTests : TestScene
    {
        private TestHttp m_Http;

        public BrowserTests() : base(false)
        {
        }

        private static WebView Web
        {
            get { return WebView.Last; }
        }

        private static Transform Panel
        {
            get { return SceneBuilder.BrowserPanelView.transform; }
        }

        private static string PanelAddress
        {
            get { return Panel.Find("AddressBar/Address").GetComponentInChildren<Text>(true).text; }
        }

        private string Url(string path)
        {
            return m_Http.Url(path);
        }

        // The next start of the program (the database exists), with the home page served here: the start opens the
        // browser at the home page and shows the main menu.
        private void Start()
        {
            m_Http = Serve();
            foreach (string page in new[] { "home", "a", "b", "c" })
            {
                m_Http.Add("/" + page, "text/html", "<html><head><title>Page " + page + "</title></head><body></body></html>");
            }
            LaterStart();
            Build();
            HomePage(Url("/home"));
            Settle();
        }

        // Waits for the page's load and lets the panel poll its end.
        private static void Settle()
        {
            Assert.True(Web.loading.Wait(10000));
            Frames(20);
        }

        // Runs action (which starts a page load) while the server holds its answers, so that the panel sees the load
        // start before its end, as with a page that takes more than a poll to load.
        private void Load(Action action)
        {
            m_Http.Gate.Reset();
            action();
            Frames(10);
            m_Http.Gate.Set();
            Settle();
        }

        private static void Tool(string path)
        {
            Click(Panel.Find(path).gameObject);
        }

        private static void Tab(GameObject tab)
        {
            Send(tab, ExecuteEvents.pointerDownHandler);
            Send(tab, ExecuteEvents.pointerUpHandler);
            Frames(2);
        }

        // Back to the main menu's Internet tab and a press on a button of its browser page.
        private static void Menu(string button)
        {
            ViewRoot.instance.UIResume();
            if (!SceneBuilder.BrowserPage.activeInHierarchy)
            {
                Tab(SceneBuilder.InternetTab);
            }
            Send(SceneBuilder.BrowserPage.transform.Find(button).gameObject, ExecuteEvents.pointerUpHandler);
            Click(SceneBuilder.BrowserPage.transform.Find(button).gameObject);
            Frames(2);
        }

        // Types into the world keyboard's field as its keys do.
        private static void Type(string text)
        {
            SceneBuilder.WorldKeyboard.GetComponentInChildren<InputField>(true).text = text;
        }

        private static void KeyboardGo()
        {
            SceneBuilder.WorldKeyboard.GetComponent<KeyboardHandler>().Go();
        }

        private string Image(string kind, string list, string name)
        {
            return Path.Combine(DataDir, kind, list, name);
        }

        [Fact]
        public void OpenAndToolbarDriveThePageAndFollowItsState()
        {
            Start();
            Assert.True(Web.opened);
            Assert.Equal(Url("/home"), Web.getUrl());
            Assert.True(BrowserControl.instance.running);
            OpenPanel();
            Transform loading = Panel.Find("Left/Progress/Stop/Loading");
            string thumbOf = null;
            BrowserPanel.instance.thumbDataEvent.AddListener((address, png) => thumbOf = address);

            m_Http.Gate.Reset();
            Go(Url("/a"));
            Frames(10);
            Assert.True(loading.gameObject.activeSelf);
            Assert.Equal("Stop", loading.parent.parent.GetChild(1).name);
            Assert.Null(thumbOf);
            m_Http.Gate.Set();
            Settle();
            Assert.Equal(Url("/a"), thumbOf);
            Assert.Equal("Page a", Web.getTitle());
            Assert.False(loading.gameObject.activeSelf);
            Assert.Equal("Refresh", loading.parent.parent.GetChild(1).name);

            Load(() => Go(Url("/b")));
            Load(() => Tool("Left/Back"));
            Assert.Equal(Url("/a"), Web.getUrl());
            Assert.Equal(Url("/a"), PanelAddress);
            Load(() => Tool("Left/Forward"));
            Assert.Equal(Url("/b"), PanelAddress);
            int asked = m_Http.Asked("/b");
            Load(() => Tool("Left/Progress/Refresh"));
            Assert.Equal(asked + 1, m_Http.Asked("/b"));
            Load(() => Tool("Left/Home"));
            Assert.Equal(Url("/home"), PanelAddress);

            m_Http.Gate.Reset();
            Tool("Left/Home");
            Frames(10);
            Tool("Left/Progress/Stop");
            Frames(10);
            m_Http.Gate.Set();
            Assert.Equal((int)LoadStatus.END, Web.getLoadStatus());
            Assert.False(loading.gameObject.activeSelf);
            Assert.Equal("Refresh", loading.parent.parent.GetChild(1).name);
        }

        [Fact]
        public void InternetTabOpensTheBrowserAndLeavingItClosesIt()
        {
            Start();
            Tab(SceneBuilder.InternetTab);
            Assert.True(SceneBuilder.BrowserPage.activeInHierarchy);
            Tab(SceneBuilder.VideoTab);
            Assert.False(Web.opened);
            Assert.False(BrowserControl.instance.running);
            Assert.False(SceneBuilder.BrowserScreen.activeSelf);

            Tab(SceneBuilder.InternetTab);
            Settle();
            Assert.True(Web.opened);
            Assert.Equal(Url("/home"), Web.getUrl());
            Assert.True(SceneBuilder.BrowserScreen.activeSelf);
        }

        [Fact]
        public void PointerOnTheScreenTouchesThePageAtPageCoordinates()
        {
            Start();
            OpenPanel();
            Transform screen = SceneBuilder.Environment.transform.Find("BrowserScreenController/MainScreen");
            VRTK_Pointer pointer = SceneBuilder.RightController.GetComponentInChildren<VRTK_Pointer>(true);
            SceneBuilder.RightController.GetComponent<VRTK_ControllerEvents>().OnTouchpadReleased(new ControllerInteractionEventArgs());
            pointer.OnDestinationMarkerEnter(new DestinationMarkerEventArgs { target = screen, destinationPosition = screen.TransformPoint(Vector3.zero) });
            while (Time.frameCount % 2 != 0)
            {
                Frames(1);
            }
            pointer.OnDestinationMarkerHover(new DestinationMarkerEventArgs { target = screen, destinationPosition = screen.TransformPoint(new Vector3(2, 0, 3)) });
            pointer.OnSelectionButtonPressed(new ControllerInteractionEventArgs());
            pointer.OnSelectionButtonReleased(new ControllerInteractionEventArgs());

            Assert.Equal(new[] { new[] { 0, 739, 442 }, new[] { 1, 739, 442 } }, Web.touches);

            pointer.OnDestinationMarkerExit(new DestinationMarkerEventArgs { target = screen });
            pointer.OnSelectionButtonPressed(new ControllerInteractionEventArgs());
            Assert.Equal(2, Web.touches.Count);
        }

        [Fact]
        public void HistoryRecordsPagesListsThemNewestFirstAndRowOpensItsPage()
        {
            Start();
            OpenPanel();
            Load(() => Go(Url("/a")));
            Load(() => Go(Url("/b")));
            Load(() => Go(Url("/b")));

            var records = Db.BrowseHistory_GetAllRecordsDescByTime();
            Assert.Equal(new[] { Url("/b"), Url("/a") }, records.Select(r => r.Address));
            Assert.Equal(new[] { "Page b", "Page a" }, records.Select(r => r.Headline));
            Assert.All(records, r => Assert.True(File.Exists(Image("thumbnail", "histories", r.ThumbnailPath))));

            Menu("BrowsingHistoryButton");
            Transform[] rows = Rows(SceneBuilder.Histories);
            Assert.Equal(records.Select(r => r.Id.ToString()), rows.Select(r => r.name));
            Assert.Equal("Page b", rows[0].GetComponentInChildren<Text>(true).text);
            Image thumbnail = rows[1].GetComponentInChildren<BrowserHistoryHandler>(true).m_FileImage;
            Until(() => thumbnail.sprite != null);
            Texture2D shown = thumbnail.sprite.texture;
            Tap(rows[1].Find("Background").gameObject);
            Settle();
            Assert.False(shown);
            Assert.Equal(Url("/a"), Web.getUrl());
            Assert.Equal(Url("/a"), PanelAddress);
        }

        [Fact]
        public void HistoryKeepsAtMostHundredReplacingTheOldest()
        {
            Start();
            OpenPanel();
            for (int i = 0; i < 100; i++)
            {
                Db.BrowseHistory_InsertRecord(new BrowseHistoryRecord { Address = "http://old/" + i, DateAndTime = "2000" + i.ToString("D3"), ThumbnailPath = i + ".png" });
            }
            File.WriteAllBytes(Image("thumbnail", "histories", "0.png"), new byte[1]);
            Load(() => Go(Url("/a")));

            Assert.Equal(100, Db.BrowseHistory_GetRecordSize());
            Assert.DoesNotContain(Db.BrowseHistory_GetAllRecords(), r => r.Address == "http://old/0");
            Assert.Equal(Url("/a"), Db.BrowseHistory_GetFirstRecordByTime(false).Address);
            Assert.False(File.Exists(Image("thumbnail", "histories", "0.png")));
        }

        [Fact]
        public void HistoryRowDeleteAndClearAllRemoveRecordsAndImages()
        {
            Start();
            OpenPanel();
            Load(() => Go(Url("/a")));
            Load(() => Go(Url("/b")));
            var records = Db.BrowseHistory_GetAllRecordsDescByTime();
            Menu("BrowsingHistoryButton");

            Transform row = Rows(SceneBuilder.Histories)[0];
            Send(row.Find("Background").gameObject, ExecuteEvents.pointerEnterHandler);
            Frames(10);
            Assert.True(row.Find("Delete").gameObject.activeSelf);
            Send(row.Find("Delete").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(1);
            Assert.Single(Rows(SceneBuilder.Histories));
            Assert.Equal(new[] { Url("/a") }, Db.BrowseHistory_GetAllRecords().Select(r => r.Address));
            Assert.False(File.Exists(Image("thumbnail", "histories", records[0].ThumbnailPath)));

            Menu("BrowserSetting/DeleteBrowseContent");
            Send(SceneBuilder.HistoriesDrop.transform.Find("Definite").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(1);
            Assert.Empty(Db.BrowseHistory_GetAllRecords());
            Assert.Empty(Rows(SceneBuilder.Histories));
            Assert.Empty(Directory.GetFiles(Path.Combine(DataDir, "thumbnail", "histories")));
            Assert.False(SceneBuilder.HistoriesDrop.activeSelf);
        }

        [Fact]
        public void BookmarksAddDeleteExcludeHomeAndListWithHomeFirst()
        {
            Start();
            OpenPanel();
            Transform favourite = Panel.Find("Favourite");
            Tool("Favourite/Add");
            Assert.Empty(Db.Bookmark_GetAllRecords());

            Load(() => Go(Url("/a")));
            Tool("Favourite/Add");
            BookmarkRecord a = Db.Bookmark_GetRecordByAddress(Url("/a"));
            Assert.Equal("Page a", a.Headline);
            Assert.True(File.Exists(Image("thumbnail", "bookmarks", a.ThumbnailPath)));
            Assert.Equal("Delete", favourite.GetChild(1).name);
            Tool("Favourite/Delete");
            Assert.Null(Db.Bookmark_GetRecordByAddress(Url("/a")));
            Assert.False(File.Exists(Image("thumbnail", "bookmarks", a.ThumbnailPath)));
            Assert.Equal("Add", favourite.GetChild(1).name);

            Tool("Favourite/Add");
            Load(() => Go(Url("/b")));
            Assert.Equal("Add", favourite.GetChild(1).name);
            Tool("Favourite/Add");
            Menu("FavoriteButton");
            Transform[] rows = Rows(SceneBuilder.Bookmarks);
            Assert.Equal(new[] { Url("/home"), Url("/b"), Url("/a") }, rows.Select(r => r.name));
            Assert.Equal(new[] { SystemDefaultConfig.homePageHeadline, "Page b", "Page a" }, rows.Select(r => r.GetComponentInChildren<Text>(true).text));
            Image thumbnail = rows[2].GetComponentInChildren<BookmarkItemHandler>(true).m_FileImage;
            Until(() => thumbnail.sprite != null);
            Texture2D shown = thumbnail.sprite.texture;

            Tap(rows[2].Find("Background").gameObject);
            Settle();
            Assert.False(shown);
            Assert.Equal(Url("/a"), Web.getUrl());
            Assert.Equal("Delete", favourite.GetChild(1).name);

            Menu("FavoriteButton");
            rows = Rows(SceneBuilder.Bookmarks);
            Send(rows[0].Find("Background").gameObject, ExecuteEvents.pointerEnterHandler);
            Frames(10);
            Assert.False(rows[0].Find("Delete").gameObject.activeSelf);
            Send(rows[1].Find("Background").gameObject, ExecuteEvents.pointerEnterHandler);
            Frames(10);
            Send(rows[1].Find("Delete").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(1);
            Assert.Equal(new[] { Url("/home"), Url("/a") }, Rows(SceneBuilder.Bookmarks).Select(r => r.name));
            Assert.Equal(new[] { Url("/a") }, Db.Bookmark_GetAllRecords().Select(r => r.Address));
        }

        [Fact]
        public void TypedAddressesOpenFromMenuAndPanel()
        {
            Start();
            Tab(SceneBuilder.InternetTab);
            Transform input = SceneBuilder.BrowserPage.transform.Find("BrowserAddressInput");
            Click(input.Find("Address").gameObject);
            Assert.True(SceneBuilder.WorldKeyboard.activeSelf);
            Load(() => { Type(Url("/a")); KeyboardGo(); });
            Assert.Equal(Url("/a"), Web.getUrl());
            Assert.Equal("UGUI_BrowserPanel", ViewRoot.GetCurrentUiName());
            Assert.False(SceneBuilder.WorldKeyboard.activeSelf);

            Tool("AddressBar/Address");
            Type(Url("/b"));
            Assert.Equal(Url("/b"), PanelAddress);
            Assert.Equal(Url("/a"), Web.getUrl());
            Load(() => Tool("AddressBar/Enter"));
            Assert.Equal(Url("/b"), Web.getUrl());
            Assert.False(SceneBuilder.WorldKeyboard.activeSelf);

            Tool("AddressBar/Address");
            Load(() => { Type(Url("/c")); KeyboardGo(); });
            Assert.Equal(Url("/c"), Web.getUrl());
        }

        [Fact]
        public void KeyboardTypesIntoThePageFieldAndEnterReachesIt()
        {
            Start();
            OpenPanel();
            Web.onEditor = true;
            Frames(10);
            Assert.True(SceneBuilder.WorldKeyboard.activeSelf);
            Type("h");
            Type("hi");
            Type("hey");
            KeyboardGo();
            Assert.Equal("hey", Web.getEditText());
            Assert.Equal(new[] { (int)66 }, Web.keys);

            Web.onEditor = false;
            Frames(10);
            Assert.False(SceneBuilder.WorldKeyboard.activeSelf);
        }

        [Fact]
        public void UserAgentReachesTheBrowserAndIsStored()
        {
            const string button = "PHONE";
            const UserAgent mode = UserAgent.PHONE;
            Start();
            GameObject agents = SceneBuilder.UserAgents;
            Menu("UserAgentButton");
            Assert.True(agents.activeSelf);
            Send(agents.transform.Find(button).gameObject, ExecuteEvents.pointerUpHandler);
            Assert.Equal((int)mode, Web.userAgent);
            Assert.Equal((int)mode, Db.UserSetting_GetFirstRecord().UserAgent);
            Assert.False(agents.activeSelf);

            Restart();
            HomePage(Url("/home"));
            Settle();
            Assert.Equal((int)mode, Web.userAgent);
        }

        [Fact]
        public void MirrorHideAndShowDisplayTheirPrompt()
        {
            Start();
            OpenPanel();
            GameObject prompt = Panel.Find("MirrorPrompt").gameObject;
            Tool("Right/Hide");
            Frames(2);
            Assert.True(prompt.activeSelf);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.openMirrorPrompt, prompt.GetComponentInChildren<Text>(true).text);
            Assert.Equal("Show", Panel.Find("Right").GetChild(Panel.Find("Right").childCount - 1).name);
            Frames(150);
            Assert.False(prompt.activeSelf);

            Tool("Right/Show");
            Frames(2);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.closeMirrorPrompt, prompt.GetComponentInChildren<Text>(true).text);
            Assert.Equal("Hide", Panel.Find("Right").GetChild(Panel.Find("Right").childCount - 1).name);
        }
    }
}
