// Test base: each test starts from an empty engine, its own data folder and the scene built by SceneBuilder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.Environment;
using VrPlayer.Example;
using VrPlayer.Views;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VrPlayer.Tests
{
    public abstract class TestScene : IDisposable
    {
        // The test's own persistent data folder (VRPLAYER_DATA).
        protected readonly string DataDir;
        private readonly List<string> m_SdcardFolders = new List<string>();
        private readonly List<TestHttp> m_Servers = new List<TestHttp>();

        // build: false lets a test prepare files or data before it calls Build() itself.
        protected TestScene(bool build = true)
        {
            EngineHost.Reset();
            ResetStatics();
            DataDir = Path.Combine(Path.GetTempPath(), "vrplayer-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
            System.Environment.SetEnvironmentVariable("VRPLAYER_DATA", DataDir);
            // No update server for the start's updater: a closed port on this machine, never the code's own address.
            System.Environment.SetEnvironmentVariable("VRPLAYER_UPDATE_SERVER", "http://127.0.0.1:9/");
            System.Environment.SetEnvironmentVariable("VRPLAYER_HEADSET", null);    // a Gear VR unless the test names another
            if (build)
            {
                Build();
            }
        }

        protected static void Build()
        {
            SceneBuilder.Build();
        }

        // Runs n frames of dt seconds each.
        protected static void Frames(int n, float dt = 1f / 60f)
        {
            for (int i = 0; i < n; i++)
            {
                EngineHost.RunFrame(dt);
            }
        }

        // A later start: the database file exists, so the start skips the first-run setup (build: false, then Build()).
        protected void LaterStart()
        {
            File.WriteAllBytes(Path.Combine(DataDir, "PlayerSqlite.db"), new byte[0]);
        }

        // A pointer event on target, with a new PointerEventData unless data is given.
        protected static void Send<T>(GameObject target, ExecuteEvents.EventFunction<T> handler, PointerEventData data = null) where T : IEventSystemHandler
        {
            ExecuteEvents.Execute(target, data ?? new PointerEventData(EventSystem.current), handler);
        }

        protected static void Click(GameObject target, PointerEventData data = null)
        {
            Send(target, ExecuteEvents.pointerClickHandler, data);
        }

        // A tap on a list row: a press, then the drop on the same spot.
        protected static void Tap(GameObject row, PointerEventData data = null)
        {
            Send(row, ExecuteEvents.pointerDownHandler, data);
            Send(row, ExecuteEvents.dropHandler, data);
        }

        // The shown rows of a list: the active children of its "Content" but the "Template".
        protected static Transform[] Rows(GameObject list)
        {
            return list.transform.Find("Content").Cast<Transform>().Where(row => row.name != "Template" && row.gameObject.activeSelf).ToArray();
        }

        // A shown row of a list by its name (a file path for the file lists, which Transform.Find would read as a path).
        protected static GameObject Row(GameObject list, string name)
        {
            return Rows(list).Single(row => row.name == name).gameObject;
        }

        // Runs frames of dt seconds, with sleep ms of real time after each for the threads at work, until done holds or
        // the frames have run out; then asserts done.
        protected static void Until(Func<bool> done, int frames = 600, float dt = 0.05f, int sleep = 2)
        {
            for (int i = 0; i < frames && !done(); i++)
            {
                Frames(1, dt);
                Thread.Sleep(sleep);
            }
            Assert.True(done());
        }

        // The text of the message box (its toasts and prompts).
        protected static Text Message
        {
            get { return SceneBuilder.MessageBox.transform.Find("Message").GetComponent<Text>(); }
        }

        // The browser's home page, set after a build (EnvironmentVariable.Awake resets it), and the frames in which the
        // start opens it.
        protected static void HomePage(string address)
        {
            EnvironmentVariable.homePageAddress = address;
            Frames(20);
        }

        // The browser panel on top.
        protected static void OpenPanel()
        {
            ViewRoot.instance.OnClickUi(new UGUI_BrowserPanelContext());
            Frames(2);
        }

        // Types the address into the browser panel's address field and presses Go.
        protected static void Go(string address)
        {
            Transform panel = SceneBuilder.BrowserPanelView.transform;
            panel.Find("AddressBar/Address").GetComponentInChildren<Text>(true).text = address;
            Click(panel.Find("AddressBar/Go").gameObject);
        }

        // Builds the scene again over the same data folder, as the next start of the program does.
        protected static void Restart()
        {
            EngineHost.Reset();
            ResetStatics();
            SceneBuilder.Build();
        }

        // A start as on a Vive (VRPLAYER_HEADSET), where the user switches the settings' keyboard type to the nine keys.
        protected static void ViveNineKeys()
        {
            System.Environment.SetEnvironmentVariable("VRPLAYER_HEADSET", "SteamVR HTC Vive");
            Restart();
            Frames(10);
            Click(SceneBuilder.MainMenuView.transform.Find("Setting").gameObject);
            Frames(2);
            Click(SceneBuilder.SettingView.transform.Find("KeyboardBox/Lock").gameObject);
        }

        // A new folder /sdcard/<name>-<id> (the device storage the code names), removed after the test.
        protected string SdcardFolder(string name = "vrtest")
        {
            string dir = "/sdcard/" + name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(dir);
            m_SdcardFolders.Add(dir);
            return dir;
        }

        // Video files (64 bytes each) in a new folder under /sdcard; returns the folder.
        protected string Videos(params string[] names)
        {
            string dir = SdcardFolder("videos");
            foreach (string name in names)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dir + "/" + name));
                File.WriteAllBytes(dir + "/" + name, new byte[64]);
            }
            return dir;
        }

        // A web server on 127.0.0.1 for this test; stopped after the test.
        protected TestHttp Serve()
        {
            TestHttp server = new TestHttp();
            m_Servers.Add(server);
            return server;
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            foreach (TestHttp server in m_Servers)
            {
                server.Dispose();
            }
            foreach (string dir in m_SdcardFolders.Where(Directory.Exists))
            {
                Directory.Delete(dir, true);
            }
            try
            {
                Directory.Delete(DataDir, true);
            }
            catch (IOException)
            {
            }
        }

        // The program keeps singletons and registries in statics: after an engine reset, drop what points at destroyed
        // objects (fields set to null, entries removed from lists and dictionaries, handlers removed from delegates).
        private static void ResetStatics()
        {
            VrPlayer.Front.MenuOptionString.ChooseLanguage(VrPlayer.Front.LanguageType.English);    // a new process speaks English
            BackgroundSwitch.SetBackground(SystemDefaultConfig.defaultBackground);                  // and shows the default background
            BackgroundSwitch.SetLightSystemStatus(true);
            // Plain singletons over objects of the engine, and the running downloads: a new process has none.
            typeof(VrPlayer.PlayController.Player).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(VrPlayer.PlayController.MediaInfo).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ((System.Collections.IDictionary)typeof(VrPlayer.Browser.DownloadManager).GetField("downloadBlocks", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            ((System.Collections.IList)typeof(VrPlayer.Browser.DownloadBase).GetField("downloadBlocks", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in typeof(ViewRoot).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters || (type.Namespace ?? "").StartsWith("UnityEngine"))
                {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(flags).Where(f => !f.IsLiteral))
                {
                    object value;
                    try
                    {
                        value = field.GetValue(null);
                    }
                    catch (Exception)
                    {
                        continue;    // a static constructor that cannot run here
                    }
                    if (value is UnityEngine.Object unityObject && !unityObject && !field.IsInitOnly)
                    {
                        field.SetValue(null, null);
                    }
                    else if (value is IDictionary dictionary)
                    {
                        foreach (object key in dictionary.Keys.Cast<object>().Where(k => Dead(k) || Dead(dictionary[k])).ToList())
                        {
                            dictionary.Remove(key);
                        }
                    }
                    else if (value is IList list && !list.IsFixedSize)
                    {
                        for (int i = list.Count - 1; i >= 0; i--)
                        {
                            if (Dead(list[i]))
                            {
                                list.RemoveAt(i);
                            }
                        }
                    }
                    else if (value is Delegate handlers && !field.IsInitOnly)
                    {
                        Delegate[] live = handlers.GetInvocationList().Where(d => !Dead(d.Target)).ToArray();
                        field.SetValue(null, Delegate.Combine(live));
                    }
                }
            }
        }

        private static bool Dead(object value)
        {
            return value is UnityEngine.Object unityObject && !unityObject;
        }
    }

    // A tiny web server on 127.0.0.1 that answers each request on its own thread: the given paths with the given content
    // type and bytes (404 otherwise), HEAD with the length only and "Range: bytes=N-" with the rest from N (206). While a
    // test holds Gate closed, an answer sends the first half of its body and waits for Gate to open before the rest, or
    // breaks off if its path was removed meanwhile.
    public sealed class TestHttp : IDisposable
    {
        private readonly HttpListener m_Listener;
        private readonly Dictionary<string, KeyValuePair<string, byte[]>> m_Files = new Dictionary<string, KeyValuePair<string, byte[]>>();
        private readonly List<string> m_Requests = new List<string>();
        public readonly ManualResetEventSlim Gate = new ManualResetEventSlim(true);
        public readonly string Root;

        public TestHttp()
        {
            for (int attempt = 0; ; attempt++)
            {
                int port = new System.Random().Next(20000, 60000);
                m_Listener = new HttpListener();    // a listener that failed to start is disposed
                m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    m_Listener.Start();
                    Root = "http://127.0.0.1:" + port;
                    break;
                }
                catch (HttpListenerException) when (attempt < 20)
                {
                }
            }
            new Thread(() =>
            {
                while (m_Listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = m_Listener.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Answer(context));
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
        }

        // The requests seen, each as "METHOD path" followed by its Range header if any ("GET /v/a.mp4 bytes=1200-").
        public string[] Requests
        {
            get { lock (m_Files) { return m_Requests.ToArray(); } }
        }

        public TestHttp Add(string path, string contentType, byte[] body)
        {
            lock (m_Files)
            {
                m_Files[path] = new KeyValuePair<string, byte[]>(contentType, body);
            }
            return this;
        }

        public TestHttp Add(string path, string contentType, string body)
        {
            return Add(path, contentType, System.Text.Encoding.UTF8.GetBytes(body));
        }

        public void Remove(string path)
        {
            lock (m_Files)
            {
                m_Files.Remove(path);
            }
        }

        // The number of requests of path, by any method.
        public int Asked(string path)
        {
            return Requests.Count(r => r.Split(' ')[1] == path);
        }

        public string Url(string path)
        {
            return Root + path;
        }

        private void Answer(HttpListenerContext context)
        {
            string method = context.Request.HttpMethod, path = context.Request.Url.AbsolutePath, range = context.Request.Headers["Range"];
            KeyValuePair<string, byte[]> file;
            bool found;
            lock (m_Files)
            {
                m_Requests.Add(method + " " + path + (range != null ? " " + range : ""));
                found = m_Files.TryGetValue(path, out file);
            }
            try
            {
                HttpListenerResponse response = context.Response;
                response.StatusCode = found ? 200 : 404;
                if (found)
                {
                    byte[] body = file.Value;
                    int from = range != null ? int.Parse(range.Substring("bytes=".Length).TrimEnd('-')) : 0;
                    int half = Gate.IsSet ? body.Length : from + (body.Length - from) / 2;
                    if (range != null)
                    {
                        response.StatusCode = 206;
                        response.AddHeader("Content-Range", "bytes " + from + "-" + (body.Length - 1) + "/" + body.Length);
                    }
                    response.ContentType = file.Key;
                    response.ContentLength64 = body.Length - from;
                    if (method != "HEAD")
                    {
                        response.OutputStream.Write(body, from, half - from);
                        response.OutputStream.Flush();
                        Gate.Wait(30000);
                        lock (m_Files)
                        {
                            found = m_Files.ContainsKey(path);
                        }
                        if (!found)
                        {
                            response.Abort();
                            return;
                        }
                        response.OutputStream.Write(body, half, body.Length - half);
                    }
                }
                response.Close();
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            Gate.Set();
            try
            {
                m_Listener.Stop();
                m_Listener.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
