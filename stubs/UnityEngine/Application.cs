// Stand-in for the Unity engine: Application, Resources, scenes, XR settings and the XR device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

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

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        internal static void Log(LogType type, string message, string stackTrace)
        {
            Console.WriteLine("[" + type + "] " + message);
            logMessageReceived?.Invoke(message, stackTrace, type);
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
        public override string ToString() { return text; }
    }

    // Resources are the files under <assembly dir>/Resources; textures, sprites and sounds are blank placeholders.
    // As in Unity, a path with backslashes finds no file.
    public static class Resources
    {
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        private static string FindFile(string path)
        {
            if (path.IndexOf('\\') >= 0) return null;
            var rel = path.Trim('/');
            var dir = Path.GetDirectoryName(Path.Combine(Root, rel));
            if (!Directory.Exists(dir)) return null;
            var stem = Path.GetFileName(rel);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = FindFile(path);
            string name = Path.GetFileName(path.Replace('\\', '/'));
            if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture))
                return Image(file, name);
            if (systemTypeInstance == typeof(Sprite))
            {
                var tex = Image(file, name);
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            if (systemTypeInstance == typeof(AudioClip)) return AudioClip.Create(name, 44100, 1, 44100, false);
            if (file == null) return null;
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
                return new TextAsset(File.ReadAllBytes(file), name);
            return null;
        }

        private static Texture2D Image(string file, string name)
        {
            // White 4x4 unless the file is an image (a failed LoadImage leaves the texture as it was).
            var tex = Texture2D.Filled(new Color32(255, 255, 255, 255));
            if (file != null) tex.LoadImage(File.ReadAllBytes(file));
            tex.name = name;
            return tex;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(true); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene s_active = new Scene { name = "Main" };
        public static Scene GetActiveScene() { return s_active; }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { s_active = new Scene { name = sceneName }; }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneName, mode);
            return new AsyncOperation { isDone = true };
        }
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool showDeviceView { get; set; } = true;
    }

    public static class XRDevice
    {
        // The model the headset reports: what follows the SDK setup's name in VRPLAYER_HEADSET ("SteamVR HTC Vive").
        public static string model
        {
            get
            {
                string headset = Environment.GetEnvironmentVariable("VRPLAYER_HEADSET") ?? "";
                return headset.Substring(headset.IndexOf(' ') + 1);
            }
        }
    }
}
