/*
 * Drives one recycled row of the downloads list. UpdateItem binds it to a path, decides whether it
 * is a folder or a downloaded file, loads its icon and name, and registers progress and failure
 * callbacks with DownloadManager for an unfinished download. The callbacks only set fields, and
 * SetImageFillAmount, run every 0.2 seconds by InvokeRepeating, copies them onto the icon and
 * stops itself once the download finishes or fails. Clicking opens a folder through
 * BrowseDownloadManager, restarts a failed download or plays a finished video.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VrPlayer.Browser;
using VrPlayer.DatabaseHelper;
using VrPlayer.Library;
using VrPlayer.Views;
using UnityEngine;
using UnityEngine.UI;

namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(Button))]
    public class BrowseDownloadItemHandler : BrowserItemHandler,IItemInterface
    {
        /// <summary>
        /// Icons are looked up under the FileIcon resource folder by the names below.
        /// </summary>
        private const string fileIconBase = "FileIcon";
        private const string videoExt = "Video";
        private const string unknownExt = "Unknown";
        private const string folderExt = "Folder";
        public Sprite m_ExceptionImage;
        public Sprite m_ScheduleImage;
        public GameObject m_ControllerPanel;
        public BrowseDownloadRecord current;

        private BrowseDownloadManager m_DownloadManager;

        /// <summary>
        /// Extensions that count as video, compared against the lowercased result of
        /// Path.GetExtension, which includes the leading dot.
        /// </summary>
        private List<string> videoPostfixes = new List<string>(SystemDefaultConfig.videoFilter);
        private Text m_NameText;
        /// <summary>
        /// Shown as the address context: the folder itself for a folder row, the containing
        /// directory for a file row.
        /// </summary>
        private string m_ItemPath = string.Empty;
        private string m_CurrentFileType = string.Empty;

        /// <summary>
        /// Part of the icon still to fill, written by ImageFillAmount as 1 minus the reported
        /// progress and applied by SetImageFillAmount.
        /// </summary>
        private float m_FillAmountPercent = 1.0f;
        /// <summary>
        /// True while a progress handler for fileName is registered with DownloadManager, so
        /// OnDisable knows to remove it.
        /// </summary>
        private bool monitor = false;
        /// <summary>
        /// The path this row is bound to; the callbacks compare their path argument against it to
        /// ignore reports for other downloads.
        /// </summary>
        private string fileName = string.Empty;
        public bool isFolder = false;//是否是文件夹？
        public bool isVideoFile = false;//表示视频文件
        private bool isException;//表示下载异常
        public bool isFinish;//表示下载完成
        public GameObject restart;
        UGUI_PlayerController playPanel;

        /// <summary>
        /// 加载显示下载文件的icon
        /// </summary>
        void LoadThumbnail(string path, bool folder = false)
        {
            string faceImage = string.Empty;
            string extension = string.Empty;
            Texture2D tex = null;

            //区分文件和文件夹
            if (folder)
            {

                faceImage = string.Format("{0}{1}{2}", fileIconBase, Path.DirectorySeparatorChar, folderExt);
                // The name is the text after the last slash or backslash, so either separator
                // style works; a path with neither keeps the whole string.
                m_NameText.text = path.Substring(path.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
                Debug.Log("The folder = " + m_NameText.text);
            }
            else
            {
                //加载icon
                m_NameText.text = Path.GetFileName(path);//获取了文件名称
                // Lowercasing lets, for example, clip.MP4 match the filter the same way clip.mp4
                // does.
                extension = Path.GetExtension(path).ToLower();//获取了文件扩展名，如：.mp4
                if (videoPostfixes.Contains(extension))
                {
                    m_CurrentFileType = videoExt;//表示的是视频文件
                }
                else
                {
                    m_CurrentFileType = unknownExt;
                }
                faceImage = fileIconBase + "/" + m_CurrentFileType;//文件路径
                if (m_CurrentFileType.Equals(videoExt))
                {
                    isVideoFile = true;
                }
            }
            // If no texture exists at that resource path, the image keeps its previous sprite.
            tex = Resources.Load<Texture2D>(faceImage);//FileIcon/Video
            if (tex != null)
                m_FileImage.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        protected override void Awake()
        {
            base.Awake();
            m_DownloadManager = GetComponentInParent<BrowseDownloadManager>();//通过aprent获取的下载管理
            // Requires a BrowseDownloadManager on a parent object; the row adds itself to that
            // manager's list.
            m_DownloadManager.browseHandlers.Add(this);
            playPanel = m_ControllerPanel.GetComponent<UGUI_PlayerController>();
            m_NameText = GetComponentInChildren<Text>(true);
        }
        /// <summary>
        /// 下载异常发生
        /// </summary>
        /// <param name="path"></param>
        void DownloadException(string path)
        {
            // Failures for other paths are ignored; the flag is only acted on at the next
            // SetImageFillAmount tick.
            if (path.Equals(fileName))
            {
                isException = true;
            }
        }
        /// <summary>
        /// 进度条处理
        /// </summary>
        void SetImageFillAmount()
        {
            // A failure shows the exception sprite at full fill and stops polling. Otherwise the
            // current fill is applied and polling stops once finished, so the last tick shows the
            // final fill of 0.
            if (isException)
            {
                m_FileIcon.sprite = m_ExceptionImage;
                m_FileIcon.fillAmount = 1;
                CancelInvoke("SetImageFillAmount");//停止该调用
            }   
            else
            {
                m_FileIcon.fillAmount = m_FillAmountPercent;
                if (isFinish)
                    CancelInvoke("SetImageFillAmount");//停止该调用
            }
            
        }
        /// <summary>
        /// 下载进度变化
        /// </summary>
        /// <param name="percent"></param>
        /// <param name="path"></param>
        void ImageFillAmount(float percent,string path)
        {
            if (path.Equals(fileName))
            {
                // The icon empties as progress grows: a report of 0.25 gives a fill of 0.75, and 1
                // gives 0 and marks the download finished.
                m_FillAmountPercent = 1 - percent;
                if (percent >= 1)
                {
                    isFinish = true;
                }
                
            }
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            StopCoroutine("LoadThumbnail");
            CancelInvoke("SetImageFillAmount");
            // Removes the progress callback for fileName so a hidden row no longer receives
            // reports.
            if (monitor)
            {
                DownloadManager.instance.DeleteScheduleHandler(fileName);
                monitor = false;
            }
        }
        protected override void UpdateAddressContext()
        {
            context.text = m_ItemPath;
        }
        private void PlayMedia(string file, bool online = false)
        {
            List<ProgramInfo> playList = new List<ProgramInfo>();
            // The list holds every ready video record whose path lies under the file's folder, not
            // only the clicked file.
            m_DownloadManager.GetPlayList(file, ref playList);//将播放列表获取到，并通过 接口获取的
            PlayContext playContext = new PlayContext(file, playList);
            playPanel.SetPlayContext(playContext);
            playPanel.Player_Start(online,true,false);//启动播放，（数据，video,url）
            BrowserControl.instance.Hide();//页面切换
        }
        public override void OnScrollButtonClick()
        {
            // A folder opens its children in the same list, and a failed download restarts. A
            // video plays only when its download is finished and the file is still on disk; an
            // unfinished download does nothing on click.
            if (isFolder)
            {
                m_DownloadManager.GoChildPath(fileName);
            }
            else
            {
                if (isException)
                {
                    DownloadRestart();
                }
                if (isVideoFile && !isException)
                {
                    if (isFinish)
                    {
                        if (File.Exists(fileName))
                        {
                            PlayMedia(fileName);//播放
                            ViewRoot.instance.OnClickUi(new UGUI_PlayerControllerContext());
                           
                        }
                       
                        
                    }
                }
            }
        }

        protected override void Process()
        {
            // Acts only when the hover state changes. Entering shows the delete button, plus the
            // restart button when the download has failed; leaving hides both.
            if (prevHasEnter != hasEnter)
            {
                if (hasEnter)
                {
                    if (delete != null)
                    {
                        delete.SetActive(true);
                    }
                    if (isException && restart && !restart.activeSelf)
                    {
                        restart.SetActive(true);
                    }
                        //用于判断下载状态，异常时呈现下载窗口
                }
                else
                {
                    if (delete != null)
                    {
                        delete.SetActive(false);
                    }
                    if (restart != null && restart.activeSelf)
                    {
                        restart.SetActive(false);
                    }

                }
            }

            prevHasEnter = hasEnter;
        }
        /// <summary>
        /// 重新启动下载
        /// </summary>
        public void DownloadRestart()
        {
            // Restart applies to files only. The icon is reset to the progress sprite at full
            // fill, the state flags are cleared and polling resumes at the same 0.2 second
            // interval used by UpdateItem.
            DownloadFail failInfo = new DownloadFail(DownloadException);//失败回调
            DownloadScheduleHandler progressInfo = new DownloadScheduleHandler(ImageFillAmount);//下载进度回调
            if (!isFolder)
            {
                m_FileIcon.sprite = m_ScheduleImage;
                m_FileIcon.fillAmount = 1;

                DownloadManager.instance.RestartDownload(fileName, progressInfo, failInfo);
                monitor = true;
                isFinish = false;
                isException = false;
                InvokeRepeating("SetImageFillAmount", 0, 0.2f);
            }
        }

        public void UpdateItem(GameObject item, object v)
        {
            DownloadFail failInfo = null;
            DownloadScheduleHandler progressInfo = null;
            // The row may be recycled from another path, so the handler for the previous fileName
            // is removed before the new path is stored.
            DownloadManager.instance.DeleteScheduleHandler(fileName);

            item.name = (v as string);
            fileName = (v as string);
            monitor = false;
            isFolder = false;
            isVideoFile = false;
            isException = false;
            isFinish = false;
            current = null;
            m_FileIcon.sprite = m_ScheduleImage;

            //文件可能是文件夹
            if (Directory.Exists(fileName))
            {
                isFolder = true;
                m_ItemPath = fileName;
                LoadThumbnail(fileName, isFolder);
            }
            else
            {
                // Paths that are not existing directories are matched against the in-memory
                // records by exact StorePath. With no match the row keeps the progress sprite and
                // gets no new name or callbacks.
                current = m_DownloadManager.downloadRecords.Find(param => param.StorePath == fileName);
                if (current != null)
                {
                    m_ItemPath = Path.GetDirectoryName(current.StorePath);//获取全路径
                    LoadThumbnail(current.StorePath);
                    // Initial fill comes from the stored progress; a record at 0.6 starts the icon
                    // at 0.4.
                    m_FileIcon.fillAmount = 1 - current.Percent;
                    failInfo = new DownloadFail(DownloadException);
                    progressInfo = new DownloadScheduleHandler(ImageFillAmount);
                    //处理下载状态：记录已失效时显示异常，已完成时标记完成，否则监听下载进度
                    if (current.Invalid)
                    {
                        isException = true;
                        m_FileIcon.sprite = m_ExceptionImage;
                        m_FileIcon.fillAmount = 1;
                    }
                    else if (current.Percent >= 1)
                    {
                        isFinish = true;
                    }
                    else if (DownloadManager.instance.AddScheduleHandler(current.StorePath, ref progressInfo, ref failInfo))
                    {
                        // Polling starts only when DownloadManager accepts the handler; otherwise
                        // the icon keeps the stored fill without updates.
                        monitor = true;
                        InvokeRepeating("SetImageFillAmount", 0, 0.2f);//循环调用
                    }
                }
            }
        }
    }

}
