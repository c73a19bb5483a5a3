// Tests of the downloads: a page that answers with a file, the download list, play while downloading, the download
// location; files come from the test's web server, which can hold the second half of its answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.Browser;
using VrPlayer.DatabaseHelper;
using VrPlayer.Environment;
using VrPlayer.Example;
using VrPlayer.Front;
using VrPlayer.PlayController;
using VrPlayer.UGUI;
using VrPlayer.Views;
using Xunit;
using Db = VrPlayer.DatabaseHelper.DatabaseHelper;

namespace VrPlayer.Tests
{
    public class DownloadTests : TestScene
    {
        private readonly TestHttp m_Http;
        private readonly string m_Root;     // the download path
        private readonly string m_Site;     // its folder for the test server's files
        private readonly byte[] m_Video = Enumerable.Range(0, 200000).Select(i => (byte)i).ToArray();

        // The next start of the program (the database exists: the main menu and the browser open), downloading into a
        // folder of this test.
        public DownloadTests() : base(false)
        {
            m_Http = Serve().Add("/home", "text/html", new byte[0]);
            LaterStart();
            Build();
            HomePage(m_Http.Url("/home"));
            m_Root = SdcardFolder("dltest");
            m_Site = Path.Combine(m_Root, "127.0.0.1");
            EnvironmentVariable.downloadPath = m_Root;
        }

        // Opens the page of path (which answers with a file) in the browser panel and waits for its download record.
        private BrowseDownloadRecord Download(string path, string store)
        {
            OpenPanel();
            Go(m_Http.Url(path));
            Until(() => Db.BrowseDownload_GetRecordByPath(store) != null);
            return Db.BrowseDownload_GetRecordByPath(store);
        }

        private static BrowseDownloadRecord Record(string store)
        {
            return Db.BrowseDownload_GetRecordByPath(store);
        }

        // The main menu, its Internet tab, then the page's downloads tab.
        private static void ShowList()
        {
            ViewRoot.instance.OnClickUi(new UGUI_MainMenuContext());
            Frames(2);
            Send(SceneBuilder.InternetTab, ExecuteEvents.pointerUpHandler);
            Send(SceneBuilder.DownloadsTab, ExecuteEvents.pointerUpHandler);
            Frames(2);
        }

        // Shows the list and enters the site's folder.
        private void ShowSite()
        {
            ShowList();
            Assert.Equal(new[] { m_Site }, Rows(SceneBuilder.Downloads).Select(r => r.name));
            Tap(Row(SceneBuilder.Downloads, m_Site).transform.Find("Background").gameObject);
            Frames(2);
        }

        private static Image Fill(Transform row)
        {
            return row.Find("Background/Icon").GetComponent<Image>();
        }

        [Fact]
        public void PageWithFileDownloadsIntoSiteFolderRenamesSameNameAndListsVideo()
        {
            m_Http.Add("/v/clip.mp4", "video/mp4", m_Video);
            string first = Path.Combine(m_Site, "clip.mp4"), second = Path.Combine(m_Site, "clip(1).mp4");
            m_Http.Gate.Reset();
            Assert.Equal(0f, Download("/v/clip.mp4", first).Percent);
            ShowSite();
            Transform row = Row(SceneBuilder.Downloads, first).transform;
            Until(() => Fill(row).fillAmount == 0.5f);

            m_Http.Gate.Set();
            Until(() => Record(first).Percent >= 1);
            Frames(5, 0.05f);
            Assert.Equal(m_Video, File.ReadAllBytes(first));
            Assert.Contains(first, EnvironmentVariable.allVideos);
            Assert.Equal(0f, Fill(row).fillAmount);
            Assert.Equal("\"clip.mp4\"", SceneBuilder.BrowserPrompt.GetComponentInChildren<Text>(true).text);

            Download("/v/clip.mp4", second);
            Until(() => Record(second).Percent >= 1);
            Assert.Equal(m_Video, File.ReadAllBytes(second));
            Assert.Equal(m_Video, File.ReadAllBytes(first));
        }

        [Fact]
        public void FailingDownloadIsRetriedThenMarkedInvalidAndRestartFromListCompletes()
        {
            m_Http.Add("/v/gone.mp4", "video/mp4", m_Video);
            string store = Path.Combine(m_Site, "gone.mp4");
            Download("/v/gone.mp4", store);
            m_Http.Remove("/v/gone.mp4");    // the page answered with the file; the download finds it gone
            Until(() => Record(store).Invalid, 1200);
            Frames(40, 0.05f);
            Assert.Equal(1 + 6, m_Http.Asked("/v/gone.mp4"));
            Assert.Equal(0f, Record(store).Percent);

            ShowSite();
            Transform row = Row(SceneBuilder.Downloads, store).transform;
            Assert.Equal(1f, Fill(row).fillAmount);
            Send(row.Find("Background").gameObject, ExecuteEvents.pointerEnterHandler);
            Frames(3, 0.05f);
            Assert.True(row.Find("Restart").gameObject.activeSelf);
            m_Http.Add("/v/gone.mp4", "video/mp4", m_Video);
            Send(row.Find("Restart").gameObject, ExecuteEvents.pointerUpHandler);
            Assert.False(Record(store).Invalid);
            Until(() => Record(store).Percent >= 1);
            Assert.Equal(m_Video, File.ReadAllBytes(store));
            Assert.Contains(store, EnvironmentVariable.allVideos);
        }

        [Fact]
        public void FailingDownloadDeletedFromListLeavesAllFiveRunningPlaces()
        {
            m_Http.Add("/v/gone.mp4", "video/mp4", m_Video);
            string store = Path.Combine(m_Site, "gone.mp4");
            Download("/v/gone.mp4", store);
            m_Http.Remove("/v/gone.mp4");
            ShowSite();
            Transform row = Row(SceneBuilder.Downloads, store).transform;
            Send(row.Find("Background").gameObject, ExecuteEvents.pointerEnterHandler);
            Frames(3, 0.05f);
            Send(row.Find("Delete").gameObject, ExecuteEvents.pointerUpHandler);
            Until(() => m_Http.Asked("/v/gone.mp4") == 1 + 6, 1200);    // its tries run out with no record left
            Frames(40, 0.05f);

            string[] names = { "1.mp4", "2.mp4", "3.mp4", "4.mp4", "5.mp4" };
            System.Threading.ThreadPool.SetMinThreads(16, 16);    // the test server holds a thread of the pool per held answer
            m_Http.Gate.Reset();
            foreach (string name in names)
            {
                m_Http.Add("/v/" + name, "video/mp4", m_Video);
                Download("/v/" + name, Path.Combine(m_Site, name));
            }
            Until(() => names.All(name => m_Http.Asked("/v/" + name) == 1 + 1));    // five run at once
            m_Http.Gate.Set();
            Until(() => names.All(name => Record(Path.Combine(m_Site, name)).Percent >= 1));
        }

        [Fact]
        public void UnfinishedDownloadResumesAtNextStartButInvalidOneDoesNot()
        {
            m_Http.Add("/v/r.mp4", "video/mp4", m_Video).Add("/v/x.mp4", "video/mp4", m_Video);
            string resumed = Path.Combine(m_Site, "r.mp4"), invalid = Path.Combine(m_Site, "x.mp4");
            Db.BrowseDownload_InsertRecord(new BrowseDownloadRecord { Address = m_Http.Root + "/v/r.mp4", StorePath = resumed, DateAndTime = "1", Percent = 0.3f });
            Db.BrowseDownload_InsertRecord(new BrowseDownloadRecord { Address = m_Http.Root + "/v/x.mp4", StorePath = invalid, DateAndTime = "2", Invalid = true });
            Restart();
            Until(() => Record(resumed).Percent >= 1);
            Frames(40, 0.05f);
            Assert.Equal(m_Video, File.ReadAllBytes(resumed));
            Assert.Equal(0, m_Http.Asked("/v/x.mp4"));
            Assert.False(File.Exists(invalid));
        }

        [Fact]
        public void RestartFromListBeyondFiveRunningRequeuesOneAndAllComplete()
        {
            string[] names = { "1.mp4", "2.mp4", "3.mp4", "4.mp4", "5.mp4", "x.mp4" };
            foreach (string name in names)
            {
                m_Http.Add("/v/" + name, "video/mp4", m_Video);
                Db.BrowseDownload_InsertRecord(new BrowseDownloadRecord { Address = m_Http.Root + "/v/" + name, StorePath = Path.Combine(m_Site, name), DateAndTime = name, Invalid = name == "x.mp4" });
            }
            m_Http.Gate.Reset();
            Restart();    // the five unfinished downloads start, held at half
            HomePage(m_Http.Url("/home"));
            EnvironmentVariable.downloadPath = m_Root;
            Until(() => names.Count(name => File.Exists(Path.Combine(m_Site, name) + ".tmp")) == 5, 600, 0.05f, 20);    // the test server answers each on a thread of the pool

            ShowSite();
            Transform row = Row(SceneBuilder.Downloads, Path.Combine(m_Site, "x.mp4")).transform;
            Send(row.Find("Background").gameObject, ExecuteEvents.pointerEnterHandler);
            Frames(3, 0.05f);
            Send(row.Find("Restart").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(60, 0.05f);    // a sixth running download: the manager puts one back in its queue
            m_Http.Gate.Set();
            Until(() => names.All(name => Record(Path.Combine(m_Site, name)).Percent >= 1));
        }

        [Fact]
        public void ListPlaysFinishedVideoDeletesOneRecordAndClearsAll()
        {
            m_Http.Add("/v/a.mp4", "video/mp4", m_Video).Add("/v/b.bin", "application/octet-stream", m_Video);
            string a = Path.Combine(m_Site, "a.mp4"), b = Path.Combine(m_Site, "b.bin");
            Download("/v/a.mp4", a);
            Download("/v/b.bin", b);
            Until(() => Record(a).Percent >= 1 && Record(b).Percent >= 1);
            Assert.DoesNotContain(b, EnvironmentVariable.allVideos);

            ShowSite();
            Assert.Equal(new[] { b, a }, Rows(SceneBuilder.Downloads).Select(r => r.name));
            Assert.Equal(new[] { "b.bin", "a.mp4" }, Rows(SceneBuilder.Downloads).Select(r => r.Find("Background/Headline").GetComponent<Text>().text));
            Tap(Row(SceneBuilder.Downloads, b).transform.Find("Background").gameObject);
            Frames(2);
            Assert.NotEqual("UGUI_PlayerController", ViewRoot.GetCurrentUiName());
            Tap(Row(SceneBuilder.Downloads, a).transform.Find("Background").gameObject);
            Frames(2);
            Assert.Equal("UGUI_PlayerController", ViewRoot.GetCurrentUiName());
            Assert.Equal(a, Player.GetPlayerController().mSourceName);
            Assert.False(SceneBuilder.BrowserControlObject.GetComponent<BrowserControl>().browserController.activeSelf);

            ShowList();    // back in the list, in the folder left
            Assert.Equal(new[] { b, a }, Rows(SceneBuilder.Downloads).Select(r => r.name));

            Send(Row(SceneBuilder.Downloads, a).transform.Find("Background").gameObject, ExecuteEvents.pointerEnterHandler);
            Frames(3, 0.05f);
            Send(Row(SceneBuilder.Downloads, a).transform.Find("Delete").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(1);
            Assert.Null(Record(a));
            Assert.Equal(new[] { b }, Rows(SceneBuilder.Downloads).Select(r => r.name));
            Assert.True(File.Exists(a));

            Click(SceneBuilder.BrowserPage.transform.Find("BrowserSetting/DeleteDownloadContent").gameObject);
            Send(SceneBuilder.DownloadsDrop.transform.Find("Definite").gameObject, ExecuteEvents.pointerUpHandler);
            Frames(1);
            Assert.Empty(Db.BrowseDownload_GetAllRecordsDescByTime());
            Assert.Empty(Rows(SceneBuilder.Downloads));
            Assert.False(SceneBuilder.DownloadsDrop.activeSelf);
        }

        [Fact]
        public void PlayWhileDownloadingStartsOnlineAndPlayerFillFollows()
        {
            m_Http.Add("/v/live.mp4", "video/mp4", m_Video);
            string store = Path.Combine(m_Site, "live.mp4");
            m_Http.Gate.Reset();
            Download("/v/live.mp4", store);
            DownloadManager manager = DownloadManager.instance;
            Until(() => manager.GetScheduleForPlaying(store) == 0.5f);

            UGUI_PlayerController view = SceneBuilder.PlayerView.GetComponent<UGUI_PlayerController>();
            view.SetPlayContext(new PlayContext(store, new List<ProgramInfo> { new ProgramInfo { path = store, complete = false } }));
            ViewRoot.instance.OnClickUi(new UGUI_PlayerControllerContext());
            Frames(2);
            Click(SceneBuilder.PlayerView.transform.Find("UGUI_MainController/PlayPause").gameObject);
            Frames(10, 0.05f);
            Assert.Equal(PlayerControllerStatus.STARTED, PlayControl.instance.GetCurrentStatus());
            Assert.Equal(store, Player.GetPlayerController().mSourceName);
            Assert.Equal(store, com.alnelix.mediaplayeradapter.NativePlayer.Last.path);
            Assert.Equal(1u, Db.PlayHistory_GetRecordByName(store).Downloading);
            Image fill = SceneBuilder.PlayerView.transform.Find("UGUI_MainController/Progress/ProgressBar/Background/Download").GetComponent<Image>();
            Assert.Equal(0.5f, fill.fillAmount);

            m_Http.Gate.Set();
            Until(() => Record(store).Percent >= 1);
            Frames(10, 0.05f);
            Assert.Equal(0f, fill.fillAmount);
            Assert.Equal(m_Video, File.ReadAllBytes(store));
        }

        [Fact]
        public void DownloadLocationBrowsesFoldersAndSecondClickConfirms()
        {
            string dir = SdcardFolder("dlpath");
            foreach (string sub in new[] { "a/inner", "a/MMDownload", "b" })
            {
                Directory.CreateDirectory(Path.Combine(dir, sub));
            }
            GameObject button = SceneBuilder.DownloadPathButton;
            Text label = button.GetComponentInChildren<Text>(true);
            GameObject grid = SceneBuilder.DownloadPath.transform.Find("Scroll View").gameObject;
            Func<string[]> folders = () => Rows(grid).Select(t => t.name).ToArray();
            Transform field = SceneBuilder.DownloadPath.transform.Find("AddressField");
            DownloadPathController controller = field.GetComponent<DownloadPathController>();

            ShowList();
            Send(button, ExecuteEvents.pointerUpHandler);
            Frames(5);
            Assert.True(SceneBuilder.DownloadPath.activeInHierarchy);
            Assert.False(SceneBuilder.Downloads.activeSelf);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.confirm, label.text);
            Assert.Equal("/sdcard", controller.addressString);
            Assert.Contains(dir, folders());

            Tap(Row(grid, dir));
            Frames(5);
            Assert.Equal(new[] { dir + "/a", dir + "/b" }, folders());
            Tap(Row(grid, dir + "/a"));
            Frames(5);
            Assert.Equal(dir + "/a", controller.addressString);
            Assert.Equal(new[] { dir + "/a/inner" }, folders());
            Assert.Equal("MMDownload", SceneBuilder.DownloadPath.transform.Find("MMDownload").GetComponentInChildren<Text>().text);

            // The breadcrumb: File / sdcard / <dir> / a; a click on <dir> goes back to it.
            Transform crumb = field.Find("File/sdcard/" + Path.GetFileName(dir));
            Assert.NotNull(crumb.Find("a"));
            Click(crumb.gameObject);
            Frames(3);
            Assert.Equal(dir + "/", controller.addressString);
            Assert.Equal(new[] { dir + "/a", dir + "/b" }, folders());
            Tap(Row(grid, dir + "/b"));
            Frames(5);

            Send(button, ExecuteEvents.pointerUpHandler);
            string chosen = dir + "/b/MMDownload";
            Assert.Equal(chosen, EnvironmentVariable.downloadPath);
            Assert.True(Directory.Exists(chosen));
            Assert.Equal(chosen, Db.UserSetting_GetFirstRecord().DownloadPath);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.downloadSetting, label.text);
            Frames(45, 0.05f);
            Assert.False(SceneBuilder.DownloadPath.activeSelf);
            Assert.True(SceneBuilder.Downloads.activeSelf);
        }

        // A finished download and a running one, held at half, in the site's folder; the list's row of the finished one
        // plays it, then the player's Next goes on to the running one. Returns the running one's file.
        private string PlayThenNextToRunning()
        {
            m_Http.Add("/v/done.mp4", "video/mp4", m_Video).Add("/v/live.mp4", "video/mp4", m_Video);
            string done = Path.Combine(m_Site, "done.mp4"), live = Path.Combine(m_Site, "live.mp4");
            Download("/v/done.mp4", done);
            Until(() => Record(done).Percent >= 1);
            m_Http.Gate.Reset();
            Download("/v/live.mp4", live);
            Until(() => DownloadManager.instance.GetScheduleForPlaying(live) == 0.5f);
            ShowSite();
            Tap(Row(SceneBuilder.Downloads, done).transform.Find("Background").gameObject);
            Frames(2);
            Click(SceneBuilder.PlayerView.transform.Find("UGUI_MainController/Next").gameObject);
            Frames(2);
            return live;
        }

        [Fact]
        public void NextFromDownloadListReachesRunningDownloadAndPlaysItWhileDownloading()
        {
            string live = PlayThenNextToRunning();
            Assert.Equal(live, com.alnelix.mediaplayeradapter.NativePlayer.Last.path);
            Assert.Equal(PlayerControllerStatus.STARTED, PlayControl.instance.GetCurrentStatus());
            Assert.Equal(1u, Db.PlayHistory_GetRecordByName(live).Downloading);
            Assert.True(Record(live).Percent < 1);
        }

        [Fact]
        public void PlayedDownloadThatBreaksOffIsRestartedAndCompletes()
        {
            string live = PlayThenNextToRunning();
            m_Http.Remove("/v/live.mp4");    // the server breaks off the held answer
            m_Http.Gate.Set();
            com.alnelix.vrbrowser.Downloader.Last.task.Wait();
            m_Http.Add("/v/live.mp4", "video/mp4", m_Video);
            Until(() => File.Exists(live));
            Assert.Equal(m_Video, File.ReadAllBytes(live));
            Assert.Equal(1 + 2, m_Http.Asked("/v/live.mp4"));
            Until(() => Record(live).Percent >= 1);    // the restarted download is still followed to its end
        }

        [Fact]
        public void RootKeyTakesDownloadListFromOneSiteFolderToAnother()
        {
            m_Http.Add("/v/a.mp4", "video/mp4", m_Video);
            Download("/v/a.mp4", Path.Combine(m_Site, "a.mp4"));
            string other = Path.Combine(m_Root, "example.org"), b = Path.Combine(other, "b.mp4");
            Directory.CreateDirectory(other);
            Db.BrowseDownload_InsertRecord(new BrowseDownloadRecord { Address = "http://example.org/b.mp4", StorePath = b, DateAndTime = "1", Invalid = true });
            ShowList();
            Tap(Row(SceneBuilder.Downloads, m_Site).transform.Find("Background").gameObject);
            Frames(2);
            Click(SceneBuilder.Downloads.transform.Find("Root").gameObject);
            Frames(2);
            Tap(Row(SceneBuilder.Downloads, other).transform.Find("Background").gameObject);
            Frames(2);
            Assert.Equal(new[] { b }, Rows(SceneBuilder.Downloads).Select(r => r.name));
        }
    }
}
