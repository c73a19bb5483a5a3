// Other area: the updater on the start's objects; the JSON wrapper and the developer scripts, each on its own objects
// (their own test scenes).
// The waits on their threads run frames of 0.1 s, 10 ms of real time apart, at most 1000 of them (about 10 s).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using com.alnelix.mediaplayeradapter;
using com.alnelix.vrbrowser;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using VRTK;
using VRTK.Examples;
using VRTK.Examples.Archery;
using VrPlayer.DatabaseHelper;
using VrPlayer.Example;
using VrPlayer.Front;
using VrPlayer.PlayController;
using Xunit;
using Object = UnityEngine.Object;

namespace VrPlayer.Tests
{
    public class OtherTests : TestScene
    {
        public OtherTests() : base(false)
        {
        }

        [Theory]
        [InlineData("2.0.0", true)]     // a newer version: the package is resumed, its MD5 matches, the texts are kept
        [InlineData("2.0.0", false)]    // the MD5 does not match: the package and the texts are removed
        [InlineData("2.0.1", true)]     // the same version: nothing is downloaded
        public void UpdaterResumesTheNewPackageAndKeepsItOnlyWhenItsMd5Matches(string localVersion, bool md5Matches)
        {
            byte[] package = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();
            string md5 = Convert.ToHexString(MD5.HashData(package));
            string cwd = Directory.GetCurrentDirectory();
            TestHttp server = Serve().Add("/v/Version.txt", "text/plain", "2.0.1\r\n").Add("/v/AlneLixInstaller.exe", "application/octet-stream", package);
            // md5sum style: the hash, spaces and the file name (more than the 32 characters kept).
            server.Add("/v/MD5.txt", "text/plain", (md5Matches ? md5 : new string('0', 32)) + "  AlneLixInstaller.exe");
            string store = Path.Combine(DataDir, "UpdaterFolder");
            string pkg = Path.Combine(store, "AlneLixInstaller.exe");
            try
            {
                Directory.SetCurrentDirectory(DataDir);
                File.WriteAllText("Version.txt", localVersion);
                Directory.CreateDirectory(store);
                File.WriteAllBytes(pkg, package.Take(1200).ToArray());    // an earlier, broken-off download
                System.Environment.SetEnvironmentVariable("VRPLAYER_UPDATE_SERVER", server.Root + "/v/");
                Build();    // the start's updater checks the server as it wakes
                if (localVersion == "2.0.1")
                {
                    Until(() => server.Requests.Contains("GET /v/Version.txt") && server.Requests.Contains("GET /v/MD5.txt"), 1000, 0.1f, 10);
                    Frames(10, 0.1f);
                    Assert.Equal(0, server.Asked("/v/AlneLixInstaller.exe"));
                    Assert.Equal(1200, new System.IO.FileInfo(pkg).Length);
                    return;
                }
                Until(() => md5Matches ? File.Exists(Path.Combine(store, "MD5.txt")) : !File.Exists(pkg), 1000, 0.1f, 10);
                Assert.Contains("GET /v/AlneLixInstaller.exe bytes=1200-", server.Requests);
                Assert.Equal(md5Matches, File.Exists(pkg));
                Assert.Equal(md5Matches, File.Exists(Path.Combine(store, "Version.txt")));
                if (md5Matches)
                {
                    Assert.Equal(package, File.ReadAllBytes(pkg));
                    Assert.Equal("2.0.1", File.ReadAllText(Path.Combine(store, "Version.txt")));
                    Assert.Equal(md5, File.ReadAllText(Path.Combine(store, "MD5.txt")));
                }
                else
                {
                    Assert.False(File.Exists(Path.Combine(store, "MD5.txt")));
                }
                Assert.Equal(localVersion, File.ReadAllText("Version.txt"));
            }
            finally
            {
                EngineHost.Reset();
                Directory.SetCurrentDirectory(cwd);
            }
        }

        [Fact]
        public void JsonWrapperReadsLanguagesAndCodecsAndTheSampleWritesSteamVrSuperSampling()
        {
            Assert.Equal(Enum.GetNames(typeof(LanguageType)), SimpleJsonWrapper.GetSupportLanguages());
            Assert.Equal("Factory Settings", (string)SimpleJsonWrapper.GetLanguageJson(LanguageType.English)["factorySetting"]);
            Assert.Equal(new[] { "UTF-8", "Windows-1251", "KOI8-R" }, SimpleJsonWrapper.GetCodecType(LanguageType.Russian).Take(3));
            // A running "Steam": the settings lie in config/steamvr.vrsettings beside its program.
            string steamDir = Path.Combine(DataDir, "steam");
            string settings = Path.Combine(steamDir, "config", "steamvr.vrsettings");
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            File.Copy("/bin/sleep", Path.Combine(steamDir, "Steam"));
            File.SetUnixFileMode(Path.Combine(steamDir, "Steam"), UnixFileMode.UserRead | UnixFileMode.UserExecute);
            File.WriteAllText(settings, "{ \"steamvr\": { \"renderTargetMultiplier\": 1.0, \"mirrorView\": true }, \"audio\": {} }");
            using (Process steam = Process.Start(Path.Combine(steamDir, "Steam"), "60"))
            {
                try
                {
                    SceneBuilder.Add(null, "Sample", typeof(JsonNetSampleTest)).SetActive(true);
                    Frames(1);
                    JObject json = JObject.Parse(File.ReadAllText(settings));
                    Assert.Equal(0.8, (double)json["steamvr"]["renderTargetMultiplier"], 5);
                    Assert.True((bool)json["steamvr"]["mirrorView"]);
                    Assert.NotNull(json["audio"]);
                    // A file without the steamvr block gets one.
                    File.WriteAllText(settings, "{ \"audio\": {} }");
                    SimpleJsonWrapper.UpdateSuperSampling(1.5);
                    Assert.Equal(1.5, (double)JObject.Parse(File.ReadAllText(settings))["steamvr"]["renderTargetMultiplier"]);
                }
                finally
                {
                    steam.Kill();
                }
            }
        }

        [Fact]
        public void PlayerTestButtonsDriveThePlayerAndTheThumbnailer()
        {
            string dir = Videos("first.mp4", "second.mp4");
            string first = Path.Combine(dir, "first.mp4"), second = Path.Combine(dir, "second.mp4");
            GameObject root = SceneBuilder.Add(null, "PlayerTest");
            GameObject plane = SceneBuilder.ScreenSurface(root, "Plane"), sphere = SceneBuilder.ScreenSurface(root, "Sphere");
            SceneBuilder.ScreenSurface(plane, "ExtScreen").SetActive(false);
            SceneBuilder.ScreenSurface(sphere, "ExtScreen").SetActive(false);
            GameObject thumb = SceneBuilder.ScreenSurface(root, "Thumbnail");
            PlayerTest test = root.AddComponent<PlayerTest>();
            test.FileName = first;
            test.FileName1 = second;
            test.mTargetScreen = plane;
            test.mSphereScreen = sphere;
            test.plane = new[] { plane, thumb };
            test.AudioSpeakers = new[] { SceneBuilder.Add(root, "Speaker") };
            root.SetActive(true);
            Frames(1);
            Press("Load");
            NativePlayer device = NativePlayer.Last;
            Assert.Equal(first, device.path);
            Frames(60);
            Press("fast forward");
            Assert.InRange(device.lastSeek, 20800, 21200);
            Press("pause");
            Assert.False(device.playing);
            Press("Play");
            Assert.True(device.playing);
            test.brightness = 100;
            Press("set display");
            Assert.Equal(2.5f, plane.GetComponent<Renderer>().materials[0].GetFloat("_Brightness"), 3);
            Press("3D mode");
            Frames(1);
            Assert.Equal(new Vector2(0.5f, 1f), plane.GetComponent<Renderer>().materials[0].mainTextureScale);
            Assert.Equal((9, 10), (plane.layer, plane.transform.Find("ExtScreen").gameObject.layer));
            Press("eye swap");
            Assert.Equal((10, 9), (plane.layer, plane.transform.Find("ExtScreen").gameObject.layer));
            Press("Get Thumbnail");
            Frames(1);
            Texture2D image = (Texture2D)thumb.GetComponent<Renderer>().material.mainTexture;
            Assert.Equal((640, 480), (image.width, image.height));
            Assert.Null(NativeMetadataRetriever.Last.thumbnailPath);    // stopped after one image
            Press("next video");
            Assert.Equal(second, device.path);
            Press("change model");
            Assert.Equal((false, true), (plane.activeSelf, sphere.activeSelf));
            Assert.Equal(ScreenMode.CYLINDER, Player.GetPlayerController().GetCurrentScreenMode());
        }

        [Fact]
        public void AudioScriptsPlayStreamedClipsFedFromVideocodec()
        {
            GameObject go = SceneBuilder.Add(null, "AudioTest", typeof(AudioSource), typeof(AudioTest));
            go.SetActive(true);
            Frames(1);
            AudioSource source = go.GetComponent<AudioSource>();
            Assert.True(source.isPlaying);
            Assert.Equal(1f, source.time);
            Assert.Equal((96000, 6, 48000), (source.clip.samples, source.clip.channels, source.clip.frequency));
            Assert.Equal(96000 * 6, Field<int>(go.GetComponent<AudioTest>(), "totalLen"));    // the whole clip was asked for

            GameObject speaker = SceneBuilder.Add(null, "Speaker", typeof(AudioSource), typeof(AudioPlayer));
            speaker.SetActive(true);
            Frames(1);
            AudioPlayer player = speaker.GetComponent<AudioPlayer>();
            source = speaker.GetComponent<AudioSource>();
            player.PlayAudio(48000, 2);
            Assert.Equal((2, 48000, 0f, true), (source.clip.channels, source.clip.frequency, source.spatialBlend, source.isPlaying));
            Assert.Equal(0, Field<int>(player, "syncSample"));    // the first 1.2 s are silence, not asked from the decoder
            player.PlayAudio(1000, 2);
            Assert.Equal(4096 * 2, Field<int>(player, "syncSample"));    // past the lead-in: read from videocodec
            Assert.Equal(1000, Field<int>(player, "m_samplerate"));    // the rate the sync diff for videocodec is reckoned with
            AudioClip clip = source.clip;
            player.Stop();
            Frames(1);
            Assert.Equal((false, null), (source.isPlaying, source.clip));
            Assert.True(!clip);
            player.PlayChannel(44100);
            player.setVolume(0.5f);
            Assert.Equal((1, 44100, 1f, 0.5f), (source.clip.channels, source.clip.frequency, source.spatialBlend, source.volume));
        }

        [Fact]
        public void CameraRenderTestRendersIntoItsTargetAndRestoresTheCamera()
        {
            GameObject target = SceneBuilder.ScreenSurface(SceneBuilder.Add(null, "Target"), "Quad");
            GameObject go = SceneBuilder.Add(null, "Camera", typeof(Camera));
            Camera camera = go.GetComponent<Camera>();
            camera.rect = new Rect(0.5f, 0f, 0.5f, 1f);
            camera.clearFlags = CameraClearFlags.Depth;
            go.AddComponent<CameraRenderTest>().target = target;
            target.transform.parent.gameObject.SetActive(true);
            go.SetActive(true);
            Frames(2);
            RenderTexture texture = (RenderTexture)target.GetComponent<Renderer>().material.mainTexture;
            Assert.Equal(("RenderTarget", Screen.width / 2, Screen.height), (texture.name, texture.width, texture.height));
            Assert.Equal((null, new Rect(0.5f, 0f, 0.5f, 1f), CameraClearFlags.Depth), (camera.targetTexture, camera.rect, camera.clearFlags));
        }

        [Fact]
        public void BrowserTestStartsItsWorkerLoadsTheUrlAndTakesTheControllerKeys()
        {
            string cef = Path.Combine(Application.streamingAssetsPath, "external", "cef");
            string worker = Path.Combine(cef, "browser.exe");
            Directory.CreateDirectory(cef);
            File.WriteAllText(worker, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$(dirname \"$0\")/args.txt\"\n");
            File.SetUnixFileMode(worker, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            GameObject screen = SceneBuilder.ScreenSurface(SceneBuilder.Add(null, "Browser"), "Screen");
            BrowserTest browser = screen.AddComponent<BrowserTest>();
            browser.url = "http://127.0.0.1:9/page.html";
            GameObject controller = SceneBuilder.Add(null, "Controller", typeof(VRTK_ControllerEvents), typeof(Browser_key_test));
            controller.GetComponent<Browser_key_test>().mTarget = screen;
            screen.transform.parent.gameObject.SetActive(true);
            controller.SetActive(true);
            Frames(2);
            Until(() => File.Exists(Path.Combine(cef, "args.txt")), 1000, 0.1f, 10);
            string path = Application.streamingAssetsPath + "/external/cef/";
            string[] args = File.ReadAllLines(Path.Combine(cef, "args.txt"));
            Assert.Contains("--locales-dir-path=" + path + "locales/", args);
            Assert.Contains("--resources-dir-path=" + path, args);
            Texture page = screen.GetComponent<Renderer>().material.mainTexture;
            Assert.Equal((1280, 720), (page.width, page.height));
            Press("Load");
            Frames(2);
            Assert.Equal(browser.url, Field<System.Text.StringBuilder>(browser, "mCurUrl").ToString());    // as the browser reports it
            VRTK_ControllerEvents events = controller.GetComponent<VRTK_ControllerEvents>();
            events.OnTriggerPressed(new ControllerInteractionEventArgs());
            Assert.Equal(1, Field<int>(browser, "press_status"));
            events.OnTriggerReleased(new ControllerInteractionEventArgs());
            Assert.Equal(0, Field<int>(browser, "press_status"));
            events.OnTouchpadTouchStart(new ControllerInteractionEventArgs { touchpadAxis = new Vector2(0f, 0.5f) });
            Assert.Equal((true, 10 << 16), (Field<bool>(browser, "wheelStatus"), Field<int>(browser, "wheelDelta")));
            events.OnTouchpadTouchEnd(new ControllerInteractionEventArgs());
            Assert.False(Field<bool>(browser, "wheelStatus"));
        }

        [Fact]
        public void AndroidBrowserTestDrivesTheWebViewAndSavesItsDownloadUnderMovies()
        {
            string storage = SdcardFolder(), saved = android.os.Environment.ExternalStorageDirectory;
            byte[] clip = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            TestHttp http = Serve().Add("/a.html", "text/html", "<title>Page A</title>").Add("/clip.mp4", "video/mp4", clip);
            GameObject go = SceneBuilder.Add(null, "AndroidBrowserTest");
            AndroidBrowserTest test = go.AddComponent<AndroidBrowserTest>();
            test.mPlane = SceneBuilder.ScreenSurface(go, "Plane");
            test.targetIcon = SceneBuilder.ScreenSurface(go, "Icon");
            test.mUrl = http.Url("/a.html");
            go.SetActive(true);
            try
            {
                android.os.Environment.ExternalStorageDirectory = storage;
                Frames(1);
                Press("Open");
                Press("Load");
                WebView view = WebView.Last;
                Assert.True(view.opened);
                Until(() => view.loading.IsCompleted, 1000, 0.1f, 10);
                Assert.Equal("Page A", view.getTitle());
                Press("set text");
                Press("set text");
                Press("del text");
                Assert.Equal("abcab", view.getEditText());
                test.mUrl = http.Url("/clip.mp4");
                Press("Load");
                Until(() => view.loading.IsCompleted, 1000, 0.1f, 10);
                Frames(20);    // downloads are polled every 20 frames
                Downloader download = Downloader.Last;
                Assert.Equal((http.Url("/clip.mp4"), Path.Combine(storage, "Movies", "clip.mp4")), (download.url, download.path));
                Until(() => download.task.IsCompleted, 1000, 0.1f, 10);
                Assert.Equal(clip, File.ReadAllBytes(download.path));
                Assert.Equal("Page A", view.getTitle());    // the page stays
            }
            finally
            {
                android.os.Environment.ExternalStorageDirectory = saved;
            }
        }

        [Fact]
        public void EyeAngleTestTurnsByTheAnglesAClientSendsAndStopsListeningWhenDestroyed()
        {
            GameObject eye = SceneBuilder.Add(null, "Eye", typeof(EyeAngleTest));
            eye.SetActive(true);
            Frames(1);
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, 8888);
                client.GetStream().Write(BitConverter.GetBytes(900).Concat(BitConverter.GetBytes(-450)).ToArray(), 0, 8);
                Until(() => Mathf.Abs(eye.transform.eulerAngles.y - 90f) < 0.01f, 1000, 0.1f, 10);
            }
            Assert.Equal(315f, eye.transform.eulerAngles.x, 2);
            Object.Destroy(eye);
            Frames(1);
            Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, 8888));
        }

        [Fact]
        public void MotionScriptsTurnAndMoveTheirObjects()
        {
            GameObject moved = SceneBuilder.Add(null, "Translate", typeof(TranslateTest));
            moved.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
            GameObject loading = SceneBuilder.Add(null, "Loading", typeof(RotateLoadingProgress));
            GameObject spinner = SceneBuilder.Add(null, "Spinner", typeof(AutoRotation));
            spinner.GetComponent<AutoRotation>().rotAxis = new Vector3(0f, 2f, 0f);
            foreach (GameObject go in new[] { moved, loading, spinner })
            {
                go.SetActive(true);
            }
            Frames(10, 0.05f);
            Assert.True(Vector3.Distance(new Vector3(-1f, 0f, 0f), moved.transform.position) < 1e-4f);    // one unit up its own axis, once
            Assert.Equal(90f, loading.transform.eulerAngles.z, 2);    // -540 degrees a second for 0.5 s
            Assert.Equal(30f, spinner.transform.eulerAngles.y, 2);    // 60 degrees a second about the normalized axis
        }

        [Fact]
        public void TextRollingScrollsALongLabelAndRestoresItWhenDisabled()
        {
            GameObject button = SceneBuilder.Add(null, "Button", typeof(RectTransform));
            button.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 30f);
            RectTransform text = SceneBuilder.Add(button, "Text", typeof(Text)).GetComponent<RectTransform>();
            text.sizeDelta = new Vector2(150f, 30f);
            text.localPosition = new Vector3(5f, 0f, 0f);
            TextRolling rolling = button.AddComponent<TextRolling>();
            rolling.speed = 10f;
            button.SetActive(true);
            Frames(3);
            Assert.Equal(-30f, text.localPosition.x, 3);
            Frames(5);
            Assert.Equal(0f, text.localPosition.x, 3);    // past 50 over and the 30 cut-off it starts again
            button.SetActive(false);
            Assert.Equal((5f, false), (text.localPosition.x, rolling.enabled));
        }

        [Fact]
        public void BackgoundShowsFactorySettingsOnTheFirstRunAndTheScreensLaterAndConverterSampleRuns()
        {
            List<string> logs = new List<string>();
            Application.LogCallback log = (message, stack, type) => logs.Add(message);
            Application.logMessageReceived += log;
            SceneBuilder.Add(null, "EnvironmentVariable", typeof(VrPlayer.Environment.EnvironmentVariable)).SetActive(true);
            try
            {
                for (int run = 0; run < 2; run++)
                {
                    GameObject root = SceneBuilder.Add(null, "Scene", typeof(global::Example.Test.Backgound), typeof(ThumbnailerExample));
                    global::Example.Test.Backgound background = root.GetComponent<global::Example.Test.Backgound>();
                    background.screenObject = SceneBuilder.Add(root, "Screen");
                    background.playController = SceneBuilder.Add(root, "PlayController");
                    background.playMenu = SceneBuilder.Add(root, "PlayMenu");
                    background.factorySetting = SceneBuilder.Add(root, "FactorySetting");
                    root.SetActive(true);
                    Frames(1);
                    bool later = run == 1;
                    Assert.Equal((later, false, later, !later), (background.screenObject.activeSelf, background.playController.activeSelf,
                        background.playMenu.activeSelf, background.factorySetting.activeSelf));
                    Assert.Equal(1, new UserSetting().GetRecordLength());    // the tables were made once, with the default settings
                    Object.Destroy(root);
                    Frames(1);
                }
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
            Assert.Equal(2, logs.Count(l => l.Contains("end converter")));    // the converter was asked and returned
        }

        [Fact]
        public void ArrowNotchNocksItsArrowOnAHeldBowOnly()
        {
            GameObject bow = SceneBuilder.Add(null, "Bow", typeof(BowAim), typeof(VRTK_InteractableObject), typeof(BowHandle));
            GameObject nockPoint = SceneBuilder.Add(bow, "NockingPoint");
            Collider side = SceneBuilder.Add(bow, "NockSide", typeof(BoxCollider)).GetComponent<Collider>();
            BowHandle handle = bow.GetComponent<BowHandle>();
            handle.aim = bow.GetComponent<BowAim>();
            handle.arrowNockingPoint = nockPoint.transform;
            GameObject notch = SceneBuilder.Add(null, "ArrowNotch", typeof(VRTK_InteractableObject), typeof(ArrowNotch));
            GameObject arrow = SceneBuilder.Add(notch, "Arrow", typeof(Arrow));
            bow.SetActive(true);
            notch.SetActive(true);
            Frames(1);
            notch.GetComponent<VRTK_InteractableObject>().Grabbed(bow);
            notch.SendMessage("OnTriggerEnter", side);    // the bow is not held
            Assert.Equal(notch.transform, arrow.transform.parent);
            bow.GetComponent<VRTK_InteractableObject>().Grabbed(notch);
            notch.SendMessage("OnTriggerEnter", side);
            Frames(1);
            Assert.Equal((nockPoint.transform, side.transform, arrow), (arrow.transform.parent, handle.nockSide, handle.aim.currentArrow));
            Arrow nocked = arrow.GetComponent<Arrow>();
            Assert.True(nocked.nocked);
            Assert.Equal("ArrowNotch", nocked.arrowHolder.name);
            Assert.Null(nocked.arrowHolder.transform.Find("Arrow"));
            Assert.False(nocked.arrowHolder.activeSelf);      // hidden, so its Start never looks for the arrow it lacks
            Assert.True(!notch);
        }

        [Fact]
        public void UpdaterOfTheStartLeavesTheProgramRunningWhenTheServerIsUnreachableOrAnswers404()
        {
            ConcurrentQueue<string> errors = new ConcurrentQueue<string>();
            Application.LogCallback log = (message, stack, type) =>
            {
                if (type == LogType.Error)
                {
                    errors.Enqueue(message);
                }
            };
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);    // a free port, closed again
            closed.Start();
            string unreachable = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port + "/";
            closed.Stop();
            TestHttp server = Serve().Add("/v/Version.txt", "text/plain", "2.0.1");    // MD5.txt answers 404
            Application.logMessageReceived += log;
            try
            {
                System.Environment.SetEnvironmentVariable("VRPLAYER_UPDATE_SERVER", unreachable);
                Build();
                // Both requests fail on the updater's threads: under .NET an exception there would end the test process.
                Until(() => errors.Count(e => e.Contains(unreachable)) == 2, 1000, 0.1f, 10);
                System.Environment.SetEnvironmentVariable("VRPLAYER_UPDATE_SERVER", server.Root + "/v/");
                Restart();
                Until(() => errors.Any(e => e.Contains(server.Url("/v/MD5.txt"))), 1000, 0.1f, 10);
                Frames(10, 0.1f);
                Assert.True(SceneBuilder.MainMenuView.activeInHierarchy);    // the next start went on to the main menu
                Assert.Contains("GET /v/Version.txt", server.Requests);
                Assert.Equal(0, server.Asked("/v/AlneLixInstaller.exe"));
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
        }

        private static void Press(string label)
        {
            EngineHost.PressGuiButton(label);
            Frames(1);
        }

        private static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
