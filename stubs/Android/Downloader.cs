// Stand-in for the Android side: com.alnelix.vrbrowser.Downloader (a download through the system download service, done for real over HTTP).
namespace com.alnelix.vrbrowser
{
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using UnityEngine;

    /// <summary>
    /// Fetches the URL into the file on a background task and reports, as Android's
    /// DownloadManager does, bytes done, total bytes (-1 while unknown) and the status. A relative
    /// file name lands under the device storage. While it runs the bytes go to "<file>.tmp", renamed
    /// to the file once done. DownloadFile starts it, and starts it anew after a failure.
    /// StopDownload halts it and keeps the partial file (PAUSED); CancelDownload removes the
    /// download and its file, after which no status exists.
    /// </summary>
    [JavaClass("com.alnelix.vrbrowser.Downloader")]
    public class Downloader
    {
        public const long STATUS_PENDING = 1;
        public const long STATUS_RUNNING = 2;
        public const long STATUS_PAUSED = 4;
        public const long STATUS_SUCCESSFUL = 8;
        public const long STATUS_FAILED = 16;

        public static Downloader Last;
        private static long s_NextId;

        public readonly string url;
        public readonly string path;
        public long id = -1;
        /// <summary>The background transfer, for tests that wait on it.</summary>
        public Task task;

        private long m_Done;
        private long m_Total = -1;
        private long m_Status = STATUS_PENDING;
        private volatile bool m_Removed;
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

        public Downloader(string url, string fileName, object activity)
        {
            this.url = url;
            path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(android.os.Environment.ExternalStorageDirectory, fileName);
            Last = this;
        }

        public long DownloadFile()
        {
            if (id < 0 || Interlocked.Read(ref m_Status) == STATUS_FAILED)
            {
                id = Interlocked.Increment(ref s_NextId);
                Interlocked.Exchange(ref m_Done, 0);
                Interlocked.Exchange(ref m_Total, -1);
                Interlocked.Exchange(ref m_Status, STATUS_PENDING);
                task = Task.Run(() => Run(m_Cancel.Token));
            }
            return id;
        }

        public long[] GetDownloadStatus()
        {
            if (m_Removed)
            {
                return null;
            }
            return new long[] { Interlocked.Read(ref m_Done), Interlocked.Read(ref m_Total), Interlocked.Read(ref m_Status) };
        }

        public void StopDownload()
        {
            if (Interlocked.Read(ref m_Status) < STATUS_PAUSED)
            {
                Interlocked.Exchange(ref m_Status, STATUS_PAUSED);
            }
            m_Cancel.Cancel();
        }

        public void CancelDownload()
        {
            m_Removed = true;
            m_Cancel.Cancel();
            if (task == null || task.IsCompleted)
            {
                DeleteFile();
            }
        }

        private async Task Run(CancellationToken token)
        {
            try
            {
                using (HttpResponseMessage response = await android.os.Environment.Http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        SetStatus(STATUS_FAILED);
                        return;
                    }
                    Interlocked.Exchange(ref m_Total, response.Content.Headers.ContentLength ?? -1);
                    string directory = Path.GetDirectoryName(path);
                    if (!string.IsNullOrEmpty(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                    SetStatus(STATUS_RUNNING);
                    using (Stream source = await response.Content.ReadAsStreamAsync(token))
                    using (FileStream target = new FileStream(path + ".tmp", FileMode.Create, FileAccess.Write))
                    {
                        byte[] buffer = new byte[81920];
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read, token);
                            Interlocked.Add(ref m_Done, read);
                        }
                    }
                    File.Move(path + ".tmp", path, true);
                    if (Interlocked.Read(ref m_Total) < 0)
                    {
                        Interlocked.Exchange(ref m_Total, Interlocked.Read(ref m_Done));
                    }
                    SetStatus(STATUS_SUCCESSFUL);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Debug.LogWarning("Downloader " + url + ": " + e.Message);
                SetStatus(STATUS_FAILED);
            }
            finally
            {
                if (m_Removed)
                {
                    DeleteFile();
                }
            }
        }

        private void SetStatus(long status)
        {
            if (!m_Cancel.IsCancellationRequested)
            {
                Interlocked.Exchange(ref m_Status, status);
            }
        }

        private void DeleteFile()
        {
            try
            {
                File.Delete(path);
                File.Delete(path + ".tmp");
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
