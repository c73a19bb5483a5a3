/*
 * Downloads a file over HTTP on a background thread and resumes from whatever length is already on
 * disk; it can also fetch the first bytes of a URL as text. DownLoad starts a worker that gets the
 * size from GetLength with a HEAD request and sends a ranged GET for the rest. The worker appends
 * each chunk and updates progress. isDone and the callback follow only when the file reaches the
 * full length. Close sets isStop, which the worker reads between chunks. The constructor replaces
 * the process-wide certificate check with MyRemoteCertificateValidationCallback.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public class HttpDownLoad
{
    /// <summary>
    /// Written by Close on the caller's thread and read by the download worker before each chunk is
    /// written.
    /// </summary>
    private bool isStop = false; //是否停止下载

    private Thread thread;

    /// <summary>
    /// 进度
    /// </summary>
    public float progress { get; private set; }

    /// <summary>
    /// 是否下载完成
    /// </summary>
    public bool isDone { get; private set; }
    #region 验证服务器证书
    /// <summary>
    /// Accepts a server certificate when there are no policy errors. With a chain error alone, it
    /// accepts only when every chain status entry is RevocationStatusUnknown; any other status
    /// makes the result false.
    /// </summary>
    public bool MyRemoteCertificateValidationCallback(System.Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        bool isOk = true;
        if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
        {
            // A missing certificate or a host name that does not match is never accepted.
            if ((sslPolicyErrors & ~System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors) != System.Net.Security.SslPolicyErrors.None)
            {
                return false;
            }
            if (chain == null || chain.ChainStatus == null || chain.ChainStatus.Length == 0)
            {
                return false;
            }
            // If there are errors in the certificate chain, look at each error to determine the cause.
            for (int i = 0; i < chain.ChainStatus.Length; i++)
            {
                if (chain.ChainStatus[i].Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    isOk = false;
                }
            }
        }
        return isOk;
    }
#endregion
    /// <summary>
    /// 构造函数
    /// </summary>
    public HttpDownLoad()
    {
        // ServicePointManager is static, so this callback applies to every HTTPS request in the
        // process, not just to this instance's requests.
        System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
    }

    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="url">下载地址</param>
    /// <param name="savePath">保存路径</param>
    /// <param name="callBack">下载完成后回调</param>
    public void DownLoad(string url, string savePath,Action callBack)
    {
        // Reset here so that a download started after Close is not stopped at once.
        isStop = false;

        thread = new Thread(() =>
        {
            //如果保存路径不存在  则创建
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }

            //获取路径中的文件名
            string[] dirs = url.Split('/');
            string fileName = savePath + "/" + dirs[dirs.Length - 1];
            //下载的文件
            FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write);
            //已下载的文件长度
            long fileLength = fileStream.Length;
            //要下载的文件的总长度
            long totalLength = GetLength(url);
            //总长度大于才下载
            if (fileLength<totalLength)
            {
                //定位开始下载的位置，续传
                fileStream.Seek(fileLength, SeekOrigin.Begin);
                // The length already on disk is the resume point. AddRange asks the server to
                // start from that byte, which matches the Seek above, so the new bytes land right
                // after the old ones.
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                //设置要下载的文件位置
                request.AddRange((int)fileLength);
                //开始获取数据
                Stream stream = request.GetResponse().GetResponseStream();
                //创建数据缓冲区
                byte[] buffer= new byte[1024];
                //读取网络流的数据到缓冲区
                int length = stream.Read(buffer, 0, buffer.Length);
                // A stop leaves the chunk just read unwritten. progress then stays below 1, so
                // isDone and the callback are skipped and the partial file is kept for a later
                // resume.
                while (length>0)
                {
                    //如果停止下载  跳出循环
                    if (isStop)
                    {
                        break;
                    }

                    //把网络数据下载下来 写到文件流中
                    fileStream.Write(buffer, 0, length);
                    //计算总下载长度
                    fileLength += length;
                    //计算下载进度
                    progress = (float)fileLength / totalLength;
                    // e.g. 512 of 2048 bytes gives 0.25.
                    VrPlayer.Library.LogManager.Debug(" progress = " + progress);

                    //继续读取网络流数据
                    length = stream.Read(buffer, 0, buffer.Length);
                }
                VrPlayer.Library.LogManager.Debug("fileLength = " + fileLength + " totalLength = " + totalLength);

                //关闭资源
                stream.Close();
                stream.Dispose();
            }
            else
            {
                // The file on disk is already at least as long as the server reports, so nothing
                // is fetched.
                progress = 1;
            }
            fileStream.Flush();
            fileStream.Close();
            fileStream.Dispose();

            // Reached when fileLength equals totalLength, since both are converted to the same
            // float. The callback runs on the download thread.
            if (progress == 1)
            {
                isDone = true;
                if (callBack != null)
                {
                        callBack();
                }
            }
        });
        // A background thread, so a running download does not keep the process alive.
        thread.IsBackground = true;
        thread.Start();
    }

    /// <summary>
    /// 获取要下载的文件的总长度
    /// </summary>
    /// <param name="url">下载地址</param>
    /// <returns></returns>
    public long GetLength(string url)
    {
        // A HEAD request returns headers only, and ContentLength is whatever the server reports.
        // The call blocks the calling thread.
        HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;

        request.Method = "HEAD";

        using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
        {
            return response.ContentLength;
        }
    }

    /// <summary>
    /// 获取url地址下编码为utf8的文本  
    /// </summary>
    /// <param name="url"></param>
    /// <param name="action"></param>
    public void GetContext(string url, GetContextAction action)
    {
        // Runs on a new thread, and the action is invoked on that thread too.
        new Thread(() =>
        { 
            try
            {
                long length = GetLength(url);
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                Stream stream = request.GetResponse().GetResponseStream();
                //创建数据缓冲区
                byte[] buffer = new byte[50];
                // Reads at most 50 bytes, or fewer when the resource is shorter, e.g. a length of
                // 12 gives 12. A single Read may return fewer bytes than asked, so count bounds
                // the decoded text.
                int mlength = buffer.Length > length ? (int)length : buffer.Length;
                int count = stream.Read(buffer, 0, mlength);
                stream.Close();
                stream.Dispose();
                //使用委托将读取到的文本返回  
                if (action != null)
                    action(Encoding.Default.GetString(buffer, 0, count));
            }
            catch (Exception ex)
            {
                // In Unity an exception on this thread is only logged; under .NET it would end the process.
                VrPlayer.Library.LogManager.Error("GetContext() fail, url = " + url + " error:" + ex.Message);
            }
        }).Start();
    }

    /// <summary>
    /// 停止下载
    /// </summary>
    public void Close()
    {
        // Only raises the flag. The worker notices it at its next chunk, so the download ends
        // shortly afterwards rather than at once.
        isStop = true;
    }

    /// <summary>
    /// 委托，用于获取url地址下文本  
    /// </summary>
    /// <param name="context"></param>
    public delegate void GetContextAction(string context);
}
