// Stand-in for the Unity engine: WWW (real HTTP GET/POST and file:// reads, in the background).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        private volatile bool m_done;
        private byte[] m_bytes = new byte[0];
        private string m_error;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            Task.Run(() => Fetch(postData));
        }

        public string url { get; }
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_done ? 1f : 0f; } }
        public override bool keepWaiting { get { return !m_done; } }
        public string error { get { return m_done ? m_error : null; } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
        public string text { get { return m_done ? System.Text.Encoding.UTF8.GetString(m_bytes) : ""; } }
        public int bytesDownloaded { get { return bytes.Length; } }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; }
        }
        public Texture2D textureNonReadable { get { return texture; } }
        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (!m_done || !tex.LoadImage(m_bytes)) Debug.LogError("WWW: the data is not an image: " + url);
        }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        private async Task Fetch(byte[] postData)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var response = postData == null ? await s_client.GetAsync(url) : await s_client.PostAsync(url, new ByteArrayContent(postData));
                    foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    m_bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                    if (!File.Exists(path)) m_error = "Couldn't open file " + path;
                    else m_bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                m_error = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            m_done = true;
        }
    }
}

namespace UnityEngine.Networking
{
    public sealed class DownloadHandler
    {
        private readonly WWW m_www;
        internal DownloadHandler(WWW www) { m_www = www; }
        public byte[] data { get { return m_www.bytes; } }
        public string text { get { return m_www.text; } }
    }

    // UnityWebRequest for GET, over WWW.
    public sealed class UnityWebRequest : IDisposable
    {
        private WWW m_www;
        private UnityWebRequest(string url) { this.url = url; }
        public string url { get; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        public AsyncOperation SendWebRequest()
        {
            m_www = new WWW(url);
            var op = new AsyncOperation();
            System.Threading.Tasks.Task.Run(() => { while (!m_www.isDone) System.Threading.Thread.Sleep(5); op.Finish(); });
            return op;
        }
        public bool isDone { get { return m_www != null && m_www.isDone; } }
        public string error { get { return m_www?.error; } }
        public bool isNetworkError { get { return error != null; } }
        public bool isHttpError { get { return false; } }
        public DownloadHandler downloadHandler { get { return m_www == null ? null : new DownloadHandler(m_www); } }
        public void Dispose() { }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail(message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail(message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || (value is Object o && !o)) Fail(message); }
        public static void IsNull(object value, string message = null) { if (value != null && !(value is Object o && !o)) Fail(message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!Equals(expected, actual)) Fail(message); }
        private static void Fail(string message) { Debug.LogError("Assertion failed. " + message); }
    }
}
