// Stand-in for the Unity engine: WWW (real HTTP GET/POST and file:// reads, in the background).
using System;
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
        public override bool keepWaiting { get { return !m_done; } }
        public string error { get { return m_done ? m_error : null; } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (!m_done || !tex.LoadImage(m_bytes)) Debug.LogError("WWW: the data is not an image: " + url);
        }
        public void Dispose() { }

        private async Task Fetch(byte[] postData)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var response = postData == null ? await s_client.GetAsync(url) : await s_client.PostAsync(url, new ByteArrayContent(postData));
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

// Namespaces that src/ names in using directives.
namespace UnityEngine.Networking { }
namespace UnityEngine.Assertions { }
