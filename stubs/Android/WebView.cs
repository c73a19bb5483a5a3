// Stand-in for the Android side: com.alnelix.vrbrowser.WebView (the page renderer that VrPlayer.Browser.AndroidBrowser drives).
namespace com.alnelix.vrbrowser
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using UnityEngine;
    using LoadStatus = VrPlayer.Browser.LoadStatus;

    /// <summary>
    /// A renderer without pixels. loadUrl fetches the page over HTTP on a background task (START,
    /// then END with the page's title, or ERROR when it cannot be fetched) and keeps a URL history
    /// for back and forward. An answer that is not a web page (not text/html, or sent as an
    /// attachment) does not replace the page: it is reported once by getDownload with its file
    /// name. Input is recorded in public fields; isOnEditor answers the settable onEditor field.
    /// There is no favicon, and the page image is a blank PNG of the view size.
    /// </summary>
    [JavaClass("com.alnelix.vrbrowser.WebView")]
    public class WebView
    {
        public const int LOAD_END = (int)LoadStatus.END;
        public const int LOAD_START = (int)LoadStatus.START;
        public const int LOAD_ERROR = (int)LoadStatus.ERROR;

        /// <summary>User-Agent headers for the modes PC, PAD and PHONE (VrPlayer.Browser.UserAgent).</summary>
        public static readonly string[] UserAgents =
        {
            "Mozilla/5.0 (Windows NT 10.0; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/60.0 Safari/537.36",
            "Mozilla/5.0 (Linux; Android 7.0; Tablet) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/60.0 Safari/537.36",
            "Mozilla/5.0 (Linux; Android 7.0; Mobile) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/60.0 Mobile Safari/537.36"
        };

        private static readonly Regex s_Title = new Regex("<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public static WebView Last;

        public readonly int width;
        public readonly int height;
        public int userAgent;
        public bool opened;
        /// <summary>What isOnEditor answers (an edit field has the focus); set by tests.</summary>
        public bool onEditor;
        /// <summary>The last page load, for tests that wait on it.</summary>
        public Task loading = Task.CompletedTask;

        // Input as received.
        public readonly List<int[]> touches = new List<int[]>();
        public readonly List<int> keys = new List<int>();
        public int deletedCount;

        private readonly object m_Lock = new object();
        private readonly List<string> m_History = new List<string>();
        private int m_Index = -1;
        private string m_Url = string.Empty;
        private string m_Title = string.Empty;
        private int m_Status = LOAD_END;
        private int m_Generation;
        private CancellationTokenSource m_Cancel;
        private string m_Download;
        private string m_DownloadFileName;
        private string m_EditText = string.Empty;
        private byte[] m_Png;

        public WebView(object activity, int width, int height, int mode)
        {
            this.width = width;
            this.height = height;
            userAgent = mode;
            Last = this;
        }

        public void open() { opened = true; }
        public void close() { stopLoad(); opened = false; }
        public void pause() { }
        public void resume() { }

        public void loadUrl(string url)
        {
            lock (m_Lock)
            {
                m_History.RemoveRange(m_Index + 1, m_History.Count - m_Index - 1);
                m_History.Add(url);
                m_Index = m_History.Count - 1;
            }
            Navigate(url, true);
        }

        public void reload()
        {
            string url = getUrl();
            if (!string.IsNullOrEmpty(url))
            {
                Navigate(url, false);
            }
        }

        public void stopLoad()
        {
            lock (m_Lock)
            {
                Cancel();
                if (m_Status == LOAD_START)
                {
                    m_Status = LOAD_END;
                }
            }
        }

        public void goBack() { Step(-1); }
        public void goForward() { Step(1); }

        public void scroll(int x, int y)
        {
        }

        public int getLoadStatus() { lock (m_Lock) { return m_Status; } }
        public string getUrl() { lock (m_Lock) { return m_Url; } }
        public string getTitle() { lock (m_Lock) { return m_Title; } }
        public bool isOnEditor() { return onEditor; }

        public void touchEvent(int action, int x, int y)
        {
            touches.Add(new int[] { action, x, y });
        }

        public void inputText(string text)
        {
            m_EditText += text;
        }

        public void deleteText(int count)
        {
            deletedCount += count;
            m_EditText = m_EditText.Substring(0, Math.Max(0, m_EditText.Length - Math.Max(0, count)));
        }

        public void keyEvent(int code) { keys.Add(code); }
        public string getEditText() { return m_EditText; }
        public byte[] getFavIcon() { return null; }

        /// <summary>The URL of an answer that was not a web page, once; then null until the next one.</summary>
        public string getDownload()
        {
            lock (m_Lock)
            {
                string download = m_Download;
                m_Download = null;
                return download;
            }
        }

        /// <summary>The file name of the last answer reported by getDownload.</summary>
        public string getDownloadFileName() { lock (m_Lock) { return m_DownloadFileName; } }

        public byte[] getTextureImage()
        {
            if (m_Png == null)
            {
                Texture2D texture = new Texture2D(width, height);
                m_Png = texture.EncodeToPNG();
                UnityEngine.Object.Destroy(texture);
            }
            return m_Png;
        }

        public void setUserAgent(int mode) { userAgent = mode; }

        private void Step(int delta)
        {
            string url;
            lock (m_Lock)
            {
                int index = m_Index + delta;
                if (index < 0 || index >= m_History.Count)
                {
                    return;
                }
                m_Index = index;
                url = m_History[index];
            }
            Navigate(url, false);
        }

        private void Cancel()
        {
            m_Generation++;
            if (m_Cancel != null)
            {
                m_Cancel.Cancel();
                m_Cancel = null;
            }
        }

        private void Navigate(string url, bool pushed)
        {
            CancellationTokenSource cancel = new CancellationTokenSource();
            int generation;
            string previousUrl, previousTitle;
            lock (m_Lock)
            {
                Cancel();
                generation = m_Generation;
                m_Cancel = cancel;
                previousUrl = m_Url;
                previousTitle = m_Title;
                m_Url = url;
                m_Title = url;
                m_Status = LOAD_START;
            }
            string agent = UserAgents[Mathf.Clamp(userAgent, 0, UserAgents.Length - 1)];
            loading = Task.Run(() => Fetch(url, agent, pushed, generation, previousUrl, previousTitle, cancel.Token));
        }

        private async Task Fetch(string url, string agent, bool pushed, int generation, string previousUrl, string previousTitle, CancellationToken token)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.Scheme == "about")
                {
                    Finish(generation, url, string.Empty);
                    return;
                }
                if (uri.IsFile)
                {
                    Finish(generation, url, TitleOf(File.ReadAllText(uri.LocalPath), url));
                    return;
                }
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri))
                {
                    request.Headers.TryAddWithoutValidation("User-Agent", agent);
                    using (HttpResponseMessage response = await android.os.Environment.Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token))
                    {
                        string finalUrl = response.RequestMessage.RequestUri.ToString();
                        string mediaType = response.Content.Headers.ContentType != null ? response.Content.Headers.ContentType.MediaType : null;
                        System.Net.Http.Headers.ContentDispositionHeaderValue disposition = response.Content.Headers.ContentDisposition;
                        bool attachment = disposition != null && string.Equals(disposition.DispositionType, "attachment", StringComparison.OrdinalIgnoreCase);
                        if (attachment || (mediaType != null && mediaType != "text/html" && mediaType != "application/xhtml+xml"))
                        {
                            ReportDownload(generation, pushed, finalUrl, FileNameOf(disposition, response.RequestMessage.RequestUri), previousUrl, previousTitle);
                            return;
                        }
                        string body = await response.Content.ReadAsStringAsync(token);
                        Finish(generation, finalUrl, TitleOf(body, finalUrl));
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Debug.LogWarning("WebView " + url + ": " + e.Message);
                lock (m_Lock)
                {
                    if (generation == m_Generation)
                    {
                        m_Status = LOAD_ERROR;
                    }
                }
            }
        }

        private void Finish(int generation, string url, string title)
        {
            lock (m_Lock)
            {
                if (generation == m_Generation)
                {
                    m_Url = url;
                    m_Title = title;
                    m_Status = LOAD_END;
                }
            }
        }

        private void ReportDownload(int generation, bool pushed, string url, string fileName, string previousUrl, string previousTitle)
        {
            lock (m_Lock)
            {
                if (generation != m_Generation)
                {
                    return;
                }
                m_Download = url;
                m_DownloadFileName = fileName;
                if (pushed && m_Index >= 0)
                {
                    m_History.RemoveAt(m_Index);
                    m_Index--;
                }
                m_Url = previousUrl;
                m_Title = previousTitle;
                m_Status = LOAD_END;
            }
        }

        private static string TitleOf(string html, string fallback)
        {
            Match match = s_Title.Match(html);
            string title = match.Success ? Regex.Replace(WebUtility.HtmlDecode(match.Groups[1].Value), @"\s+", " ").Trim() : string.Empty;
            return title.Length > 0 ? title : fallback;
        }

        private static string FileNameOf(System.Net.Http.Headers.ContentDispositionHeaderValue disposition, Uri uri)
        {
            string name = disposition != null ? (disposition.FileNameStar ?? disposition.FileName) : null;
            if (!string.IsNullOrEmpty(name))
            {
                name = Path.GetFileName(name.Trim('"'));
            }
            if (string.IsNullOrEmpty(name))
            {
                name = Path.GetFileName(Uri.UnescapeDataString(uri.AbsolutePath));
            }
            return string.IsNullOrEmpty(name) ? "download" : name;
        }
    }
}
