// Stand-in for the Unity engine: Application, Resources, PlayerPrefs, SystemInfo, scenes and XR settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum ThreadPriority { Low, BelowNormal, Normal, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        private static string DataRoot
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("VRPLAYER_DATA");
                var root = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "vrplayer-data") : env;
                Directory.CreateDirectory(root);
                return root;
            }
        }
        private static string Sub(string name) { var p = Path.Combine(DataRoot, name); Directory.CreateDirectory(p); return p; }

        public static string persistentDataPath { get { return DataRoot; } }
        public static string dataPath { get { return Sub("data"); } }
        public static string streamingAssetsPath { get { return Sub("StreamingAssets"); } }
        public static string temporaryCachePath { get { return Sub("cache"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "VrPlayer";
        public static string companyName { get; set; } = "";
        public static string identifier { get; set; } = "com.vrplayer";
        public static string unityVersion { get { return "2018.4.0f1"; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            quitting?.Invoke();
            EngineHost.QuitRequested = true;
        }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        internal static void Log(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Error ? "[Error] " : type == LogType.Assert ? "[Assert] " : "[Exception] ";
            Console.WriteLine(prefix + message);
            logMessageReceived?.Invoke(message, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(message, stackTrace, type);
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; this.name = name; }
        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }
        public byte[] bytes { get { return m_bytes; } }
        public override string ToString() { return text; }
    }

    // Resources are the files under <assembly dir>/Resources; textures, sprites and sounds are blank placeholders.
    public static class Resources
    {
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        private static string FindFile(string path)
        {
            var rel = path.Replace('\\', '/').Trim('/');
            var dir = Path.GetDirectoryName(Path.Combine(Root, rel));
            if (!Directory.Exists(dir)) return null;
            var stem = Path.GetFileName(rel);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = FindFile(path);
            string name = Path.GetFileName(path.Replace('\\', '/'));
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
                return Image(file, name);
            if (systemTypeInstance == typeof(Sprite))
            {
                var tex = Image(file, name);
                var s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s.name = name;
                return s;
            }
            if (systemTypeInstance == typeof(AudioClip)) return AudioClip.Create(name, 44100, 1, 44100, false);
            if (file == null) return null;
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
                return new TextAsset(File.ReadAllBytes(file), name);
            return null;
        }

        private static Texture2D Image(string file, string name)
        {
            var tex = new Texture2D(4, 4);
            if (file == null || !tex.LoadImage(File.ReadAllBytes(file)))
                tex.SetPixels32(Enumerable.Repeat(new Color32(255, 255, 255, 255), 16).ToArray());
            tex.name = name;
            return tex;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path.Replace('\\', '/').Trim('/'));
            if (!Directory.Exists(dir)) return new Object[0];
            var rel = path.Replace('\\', '/').Trim('/');
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f)
                .Select(f => Load((rel.Length > 0 ? rel + "/" : "") + Path.GetFileNameWithoutExtension(f), type)).Where(o => o != null).ToArray();
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(true); }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfType(type, true); }
        public static void UnloadAsset(Object asset) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Finish(); return op; }
    }

    // PlayerPrefs: kept in memory and saved as JSON in persistentDataPath.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                try { s_values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)); }
                catch (Exception) { }
                return s_values ?? (s_values = new Dictionary<string, object>());
            }
        }
        private static T Get<T>(string key, T def)
        {
            if (!Values.TryGetValue(key, out var v) || v == null) return def;
            try { return (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture); } catch (Exception) { return def; }
        }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
        internal static void Reset() { s_values = null; }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
        public static string deviceModel { get { return "VrPlayer Host"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS 7.1.2 / API-25"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get { return "Stand-in"; } }
        public static int batteryLevel { get { return -1; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        private static Scene s_active = new Scene { name = "Main", buildIndex = 0 };
        public static int sceneCount { get { return 1; } }
        public static Scene GetActiveScene() { return s_active; }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { s_active = new Scene { name = sceneName }; }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { s_active = new Scene { name = "Scene" + sceneBuildIndex, buildIndex = sceneBuildIndex }; }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneBuildIndex, mode);
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled { get; set; } = true;
        public static bool showDeviceView { get; set; } = true;
        public static float eyeTextureResolutionScale { get; set; } = 1f;
        public static float renderViewportScale { get; set; } = 1f;
        public static string loadedDeviceName { get { return "Oculus"; } }
        public static bool isDeviceActive { get { return true; } }
        public static void LoadDeviceByName(string deviceName) { }
    }
    public static class XRDevice
    {
        public static bool isPresent { get { return true; } }
        public static string model { get { return "Oculus Go"; } }
        public static float refreshRate { get { return 72f; } }
    }
}
