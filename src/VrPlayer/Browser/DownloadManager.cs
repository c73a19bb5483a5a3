/*
 * Queues browser downloads, runs a capped number of them at once as AndroidDownload tasks, and
 * keeps their progress in the database. Entries wait in m_DownloadQueue. A once-per-second poll
 * moves them into m_DownloadingQueue and starts a task for each, stored in the static
 * downloadBlocks map by store path. When a task exits, DownloadHasExited removes it and then
 * finishes, restarts, requeues or gives up on the entry. New entries come from the browser's
 * downloadNotify event, and unfinished records are reloaded on enable. The store path string links
 * queue entries, tasks and database records.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VRTK;
using VrPlayer.DatabaseHelper;
using VrPlayer.Environment;
using VrPlayer.Library;

namespace VrPlayer.Browser
{
    public class DownloadManager : MonoBehaviour
    {
        /// <summary>
        /// Its downloadNotify event feeds CreateNewDownload, so it must be assigned before Awake
        /// runs.
        /// </summary>
        public BrowserPanel browser;
        /// <summary>
        /// Overwritten with an entry's failure callback just before that callback is invoked for a
        /// download that is given up.
        /// </summary>
        public DownloadFail downloadFail;

        /// <summary>
        /// Value type: every edit to a list element is done by copying it out, changing the copy
        /// and writing it back at the same index.
        /// </summary>
        struct DownloadInfo
        {
            public string  address;
            public string  path;
            /// <summary>
            /// Progress callback fed from the task's size-changed events; null means nobody is
            /// listening.
            /// </summary>
            public DownloadScheduleHandler schedule;
            public DownloadFail exception;
            /// <summary>
            /// -1 while the entry has no running task.
            /// </summary>
            public int      taskId;
            /// <summary>
            /// Consecutive failures that produced no data; reset to 0 when a failed attempt still
            /// got some data.
            /// </summary>
            public int fail;
            /// <summary>
            /// True while the file is being played during download; a failing task is then
            /// restarted in place rather than requeued.
            /// </summary>
            public bool playing;
        }

        /// <summary>
        /// An entry starts with fail 0 and each data-less failure increments it, so on the sixth
        /// such failure fail is 5 and the entry is dropped: one attempt plus five retries.
        /// </summary>
        const int       DownloadFailMaxTime = 5;
        /// <summary>
        /// Cap on live tasks, compared against downloadBlocks.Count on each poll.
        /// </summary>
        int             downloadMaxSize = SystemDefaultConfig.HTTP_DOWNLOAD_MAX;
        public static   DownloadManager instance = null;
        List<DownloadInfo>  m_DownloadQueue = new List<DownloadInfo>();
        List<DownloadInfo>  m_DownloadingQueue = new List<DownloadInfo>();
        /// <summary>
        /// Static, so it is shared by every manager instance; its Count is the number of live tasks
        /// the cap is checked against.
        /// </summary>
        static Dictionary<string,DownloadBase> downloadBlocks = new Dictionary<string, DownloadBase>();
        #region MonoBehavior
        void        Awake()
        {
            // The first instance becomes the singleton; a later duplicate destroys only this
            // component and returns before subscribing, so each browser download is queued once.
            if(instance == null)
            {
                instance = this;
            }
            else
            {
                Destroy(this);
                return;
            }
            browser.downloadNotify.AddListener(CreateNewDownload);
        }

        void OnEnable()
        {
            DownloadInfo info;

            // Records marked Invalid are skipped, so downloads that were given up are not resumed
            // until RestartDownload clears the flag.
            List<BrowseDownloadRecord>  list = DatabaseHelper.DatabaseHelper.BrowseDownload_GetUnfinishedRecord();
            foreach (var item in list)
            {
                if(item.Invalid == false)
                {
                    info.address = item.Address;
                    info.path = item.StorePath;
                    info.schedule = null;
                    info.exception = null;
                    info.fail = 0;
                    info.taskId = -1;
                    info.playing = false;

                    m_DownloadQueue.Add(info);
                }
            }

            // The first poll runs at once and then every second; the method name string must match
            // DownloadManagerProccess exactly.
            InvokeRepeating("DownloadManagerProccess",0,1);
        }

        void OnDisable()
        {
            CancelInvoke("DownloadManagerProccess");
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Size-changed callback of every task: finds the running entry for the path and forwards
        /// the progress. Waiting entries and entries with no schedule get nothing.
        /// </summary>
        void    SizeChangedHandler(float percent,string path) //以回调方式实现，避免持续的in-operation改变
        {
            int index = 0;
            DownloadInfo item;

            if((index = m_DownloadingQueue.FindIndex((DownloadInfo elem) => {
                    return Exist(elem.path,path);
                })) >= 0)
            {
                item = m_DownloadingQueue[index];
                if(item.schedule != null)
                {
                    item.schedule(percent,path);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match between an entry path and a requested path.
        /// </summary>
        bool   Exist(string name,string path)
        {
            return name.Equals(path);
        }

        /// <summary>
        /// Attaches both callbacks to the running entry if there is one, otherwise to the waiting
        /// entry; returns false when the path is in neither queue.
        /// </summary>
        public bool   AddScheduleHandler(string    path,ref DownloadScheduleHandler schedule,ref DownloadFail except)
        {
            bool    success = false;
            int     index = 0;
            DownloadInfo    item;

            if ((index = m_DownloadingQueue.FindIndex((DownloadInfo elem) => {
                return Exist(elem.path, path);
            })) >= 0)
            {
                item = m_DownloadingQueue[index];
                item.schedule = schedule;
                item.exception = except;
                m_DownloadingQueue[index] = item;

                success = true;
            }
            else if((index = m_DownloadQueue.FindIndex((DownloadInfo elem)=>{
                    return Exist(elem.path,path);
                })) >= 0)
            {
                item = m_DownloadQueue[index];
                item.schedule = schedule;
                item.exception = except;
                m_DownloadQueue[index] = item;

                success = true;
            }

            return success;
        }

        /// <summary>
        /// Clears only the progress callback; the failure callback stays attached.
        /// </summary>
        public void    DeleteScheduleHandler(string    path)
        {
            int index = 0;
            DownloadInfo item;

            if ((index = m_DownloadingQueue.FindIndex((DownloadInfo elem) => {
                    return Exist(elem.path, path);
                })) >= 0)
            {
                item = m_DownloadingQueue[index];
                item.schedule = null;
                m_DownloadingQueue[index] = item;
            }
            else if ((index = m_DownloadQueue.FindIndex((DownloadInfo elem) => {
                    return Exist(elem.path, path);
                })) >= 0)
            {
                item = m_DownloadQueue[index];
                item.schedule = null;
                m_DownloadQueue[index] = item;
            }
        }

        /// <summary>
        /// True when the path is running or waiting.
        /// </summary>
        public  bool   IsDownloadingQueue(string    path)
        {
            if (m_DownloadingQueue.FindIndex((DownloadInfo elem) => {
                    return Exist(elem.path, path);
                }) >= 0 ||
                m_DownloadQueue.FindIndex((DownloadInfo elem) => {
                    return Exist(elem.path, path);
                }) >= 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Download manager thread

        /// <summary>
        /// Fills free slots from the head of the wait queue, then returns tasks if the cap is
        /// exceeded. Example: cap 3, one live task, five waiting gives createNew = min(3 - 1, 5) =
        /// 2, so the first two entries start.
        /// </summary>
        void DownloadManagerProccess()
        {
            DownloadInfo item;
            int newTaskID = -1;
            int createNew = downloadMaxSize > downloadBlocks.Count ? downloadMaxSize - downloadBlocks.Count : 0;

            createNew = Mathf.Min(createNew, m_DownloadQueue.Count);
            if(createNew > 0)
            {
                Debug.Log("-- createNew = " + createNew);

                // GetRange copies the struct values, so taskId is set on the copies before they
                // move to the running list and are removed from the wait list.
                List<DownloadInfo> newList = m_DownloadQueue.GetRange(0, createNew);
                for (int i = 0; i < createNew; i++)
                {
                    item = newList[i];

                    // GoToDownload creates a task only when none exists yet for this path.
                    GoToDownload(item.address,item.path, ref newTaskID);
                    item.taskId = newTaskID;
                    newList[i] = item;
                }

                m_DownloadingQueue.AddRange(newList);
                m_DownloadQueue.RemoveRange(0, createNew);
            }

            // Live tasks can exceed the cap when RestartDownload or StartDownloadForPlaying start
            // tasks outside the poll; each poll returns at most one entry.
            int deleteOld = downloadMaxSize < downloadBlocks.Count ? downloadBlocks.Count - downloadMaxSize : 0;
            if(deleteOld > 0)
            {
                Debug.Log("-- deleteOld = " + deleteOld);

                // The last running entry is the one moved back to the end of the wait queue.
                item = m_DownloadingQueue[m_DownloadingQueue.Count-1];

                m_DownloadingQueue.Remove(item);
                item.taskId = -1;
                m_DownloadQueue.Add(item);

                // Stopped before removal, because LeaveFromDownload finds the task through
                // downloadBlocks.
                LeaveFromDownload(item.path);
                downloadBlocks.Remove(item.path);
            }
        }

        /// <summary>
        /// Exit callback of every task. Progress is read before any stop call. An exit for a path
        /// that is not running is ignored, and its task stays in downloadBlocks.
        /// </summary>
        void    DownloadHasExited(DownloadBase current)
        {
            float percent = current.Download_GetPercent();
            int index = -1;

            Debug.Log("DownloadHasExited path " + current.m_StorePath + " errorCode = " + current.errorCode);
            if((index = m_DownloadingQueue.FindIndex((DownloadInfo elem)=>{
                        return Exist(elem.path,current.m_StorePath);
                    })) >= 0)
            {
                DownloadInfo item = m_DownloadingQueue[index];

                // Removed first so each branch starts clean; the playing branch puts the entry
                // back.
                m_DownloadingQueue.RemoveAt(index);
                if (current.errorCode == HttpInterfaceError.Hir_Success)
                {
                    BrowseDownloadRecord record = DatabaseHelper.DatabaseHelper.BrowseDownload_GetRecordByPath(current.m_StorePath);
                    if (record != null)
                    {
                        record.Percent = percent;
                        DatabaseHelper.DatabaseHelper.BrowseDownload_UpdateRecord(record);
                    }

                    // Only a full download updates play history and the video list. A success
                    // below 1 stores the percent, stops the task and drops the entry from both
                    // queues, leaving the record unfinished for the next OnEnable.
                    if (percent >= 1)
                    {
                        DatabaseHelper.DatabaseHelper.PlayHistory_UpdateRecordByDownloading(current.m_StorePath, false);
                        // Only video files are added to the shared allVideos list.
                        if (Library.Library.IsVideoFile(current.m_StorePath))   //防止重复添加
                        {
                            LogManager.Info("Insert allVideos " + current.m_StorePath);
                            VRTK_SharedMethods.AddListValue<string>(VrPlayer.Environment.EnvironmentVariable.allVideos, current.m_StorePath, true);
                        }
                        else
                        {
                            LogManager.Info("Not Insert allVideos " + current.m_StorePath);
                        }
                    }

                    current.Download_Stop();
                }
                else if (item.playing == true)
                {
                    // The same task is restarted and the entry returns to its old index. The early
                    // return keeps the task in downloadBlocks so it still fills a slot.
                    current.Download_Restart();
                    m_DownloadingQueue.Insert(index, item);
                    return;
                }
                else if(percent > 0)
                {
                    item.fail = 0;
                    item.taskId = -1;
                    m_DownloadQueue.Add(item);
                    current.Download_Stop();
                }
                else
                {
                    Debug.Log("Download error address = " + current.m_DownloadUrl + " code = " + current.errorCode);
                    item.taskId = -1;
                    // A data-less failure is retried until fail reaches DownloadFailMaxTime; then
                    // the record is flagged by path and the entry is not requeued.
                    if (item.fail >= DownloadFailMaxTime)
                    {
                        Debug.Log("-------- download fail more than five times");
                        DatabaseHelper.DatabaseHelper.BrowseDownload_UpdateRecordVaildAddressField(item.path, true);
                        downloadFail = item.exception;
                        if (downloadFail != null)
                        {
                            downloadFail(item.path);
                        }
                    }
                    else
                    {
                        item.fail++;
                        m_DownloadQueue.Add(item);
                    }

                    current.Download_Stop();
                }

                // Removing the task frees a slot for the next poll.
                downloadBlocks.Remove(current.m_StorePath);
            }
        }

        /// <summary>
        /// Creates a task with DownloadHasExited as its exit callback and SizeChangedHandler for
        /// progress, then registers it by file path. If the path already has a task, nothing is
        /// created and taskId is left as passed in.
        /// </summary>
        void    GoToDownload(string address,string file,ref int taskId)
        {
            DownloadBase block = null;

            if (!downloadBlocks.ContainsKey(file))
            {
                block = new AndroidDownload(address, file, DownloadHasExited);
                block.downloadSizeChanged = SizeChangedHandler;
                downloadBlocks.Add(file, block);
                taskId = block.taskId;
            }
        }

        /// <summary>
        /// Gives a new file a numbered name when the path already exists. It counts queued paths
        /// from both queues and disk files that start with dir/name and end with the extension.
        /// Example: /d/a.mp4 with only a.mp4 on disk gives count 1 and /d/a(1).mp4; with no matches
        /// the path is kept. The prefix test also counts names such as ab.mp4.
        /// </summary>
        private void GetNewPath(string oldPath, ref string newPath)
        {
            string directory = Path.GetDirectoryName(oldPath);
            string strPatternPart = string.Format("{0}{1}{2}", directory, Path.DirectorySeparatorChar, Path.GetFileNameWithoutExtension(oldPath));
            string extension = Path.GetExtension(oldPath);
            string strFile = string.Format("{0}*{1}", strPatternPart, extension);
            string patternBegin = strPatternPart;
            string patternEnd = extension;
            List<DownloadInfo> newList = null;
            string[] fileInDisk = null;
            int sameCount = 0;  //统计同名数量

            newList = m_DownloadingQueue.FindAll((DownloadInfo info) =>
            {
                return !string.IsNullOrEmpty(info.path) && info.path.StartsWith(patternBegin) && info.path.EndsWith(patternEnd);
            });
            // FindAll returns an empty list rather than null, so only the count matters here.
            sameCount = (newList != null && newList.Count > 0) ? (newList.Count + sameCount) : sameCount;

            newList = m_DownloadQueue.FindAll((DownloadInfo info) =>
            {
                return !string.IsNullOrEmpty(info.path) && info.path.StartsWith(patternBegin) && info.path.EndsWith(patternEnd);
            });
            sameCount = (newList != null && newList.Count > 0) ? (newList.Count + sameCount) : sameCount;

            // A missing directory is created and contributes no disk matches.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            else
            {
                // The search pattern is the file part of strFile, name*ext.
                fileInDisk = Directory.GetFiles(directory, Path.GetFileName(strFile));
            }

            sameCount = (fileInDisk != null && fileInDisk.Length > 0) ? (fileInDisk.Length + sameCount) : sameCount;
            if (sameCount > 0)
            {
                newPath = string.Format("{0}({1}){2}", strPatternPart, sameCount, extension);
            }
            else
            {
                newPath = oldPath;
            }

            Debug.Log("oldPath = " + oldPath + " newPath = " + newPath + " queues = " + sameCount);
        }

        /// <summary>
        /// Handler for the browser's downloadNotify. Empty, "." and ".." names are ignored. Other
        /// names resolve to downloadPath/domain/file with numbering from GetNewPath. A record is
        /// inserted and the entry queued only when no record exists for the final path.
        /// </summary>
        private void CreateNewDownload(string address,string name)
        {
            string  fileName = Path.GetFileName(name);
            if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
            {
                LogManager.Info("CreateNewDownload ignored address " + address + " name = " + name);
                return;
            }

            // Files are grouped in one folder per address domain under the download directory.
            string  newFile = string.Format("{0}{1}{2}{3}{4}", EnvironmentVariable.downloadPath, Path.DirectorySeparatorChar, Library.Library.GetDomain(address), Path.DirectorySeparatorChar, fileName);
            string  time = Library.Library.System_GetAccurateTime();
            string  newestFile = string.Empty;
            string  ToastMessage = string.Empty;

            GetNewPath(newFile, ref newestFile);
            newFile = newestFile;

            // The toast shows the final file name in quotes, including any number added by
            // GetNewPath.
            ToastMessage = "\"" + Path.GetFileName(newFile) + "\"";
            BrowserPromptMessage.instance.DisplayMessage(ToastMessage);

            LogManager.Info("CreateNewDownload address " + address + " name = " + name + " newFile = " + newestFile);
            BrowseDownloadRecord record = DatabaseHelper.DatabaseHelper.BrowseDownload_GetRecordByPath(newFile);
            if(record == null)
            {
                record = new BrowseDownloadRecord
                {
                    Address = address,
                    StorePath = newFile,
                    DateAndTime = time,
                    Percent = 0
                };
                DatabaseHelper.DatabaseHelper.BrowseDownload_InsertRecord(record);

                DownloadInfo info = new DownloadInfo
                {
                    address = address,
                    path = newFile,
                    schedule = null,
                    fail = 0,
                    taskId = -1,
                    exception = null,
                    playing = false
                };
                m_DownloadQueue.Add(info);
            }
        }

        /// <summary>
        /// Stops the task but leaves it in downloadBlocks; the caller removes it.
        /// </summary>
        void LeaveFromDownload(string file)
        {
            DownloadBase block = null;

            if (downloadBlocks.TryGetValue(file, out block))
            {
                block.Download_Stop();
            }
        }

        #endregion

        #region Delegate function

        /// <summary>
        /// Handed to the player as its stop event. Clearing playing makes later failures follow the
        /// normal retry path instead of restarting in place.
        /// </summary>
        void    StopPlayOnlineHandler(string path)
        {
            int index = -1;

            Debug.Log("------ StopPlayOnlineHandler path = " + path);
            if ((index = m_DownloadingQueue.FindIndex((DownloadInfo elem) => {
                    return Exist(elem.path, path);
                })) >= 0)
            {
                DownloadInfo item = m_DownloadingQueue[index];

                item.playing = false;
                m_DownloadingQueue[index] = item;
            }
        }

        #endregion

        #region APIs for external calling

        /// <summary>
        /// Needs a database record for the path, otherwise it returns -1. A path not already queued
        /// starts at once at the front of the running list with the given callbacks. An already
        /// queued path keeps its callbacks and returns -1. In both cases Invalid is cleared and
        /// saved.
        /// </summary>
        public int  RestartDownload(string path,DownloadScheduleHandler schedule,DownloadFail exception)
        {
            int taskId = -1;
            DownloadInfo item = new DownloadInfo();
            BrowseDownloadRecord record = null;

            record = DatabaseHelper.DatabaseHelper.BrowseDownload_GetRecordByPath(path);
            if (record != null)
            {
                if (m_DownloadingQueue.FindIndex((DownloadInfo elem) => {
                        return Exist(elem.path, path);
                    }) < 0 &&
                    m_DownloadQueue.FindIndex((DownloadInfo elem) => {
                        return Exist(elem.path, path);
                    }) < 0)
                {
                    //帮助下载管理器尽快启动一个FILE 下载动作，而非等到它自身队列轮询到
                    item.address = record.Address;
                    item.path = path;

                    GoToDownload(item.address, item.path, ref taskId);
                    item.taskId = taskId;
                    item.playing = false;
                    item.schedule = schedule;
                    item.exception = exception;
                    item.fail = 0;
                    m_DownloadingQueue.Insert(0, item);
                }

                // With Invalid cleared, OnEnable will reload this record if it is still
                // unfinished.
                record.Invalid = false;
                DatabaseHelper.DatabaseHelper.BrowseDownload_UpdateRecord(record);
            }

            return taskId;
        }

        /// <summary>
        /// Marks the entry as playing and returns its task id. A waiting entry starts at once and
        /// moves to the front of the running list. An unknown path returns -1, but stopEvent is
        /// always set.
        /// </summary>
        public int  StartDownloadForPlaying(string path,out PlayOnlineStopEvent stopEvent)
        {
            int taskId = -1;
            int index = 0;
            DownloadInfo item;

            if((index = m_DownloadingQueue.FindIndex((DownloadInfo elem) => {
                    return Exist(elem.path, path);
            })) >= 0)
            {
                item = m_DownloadingQueue[index];

                taskId = item.taskId;
                item.playing = true;
                m_DownloadingQueue[index] = item;
            }
            else if((index = m_DownloadQueue.FindIndex((DownloadInfo elem) => {
                    return Exist(elem.path, path);
                })) >= 0)
            {
                item = m_DownloadQueue[index];

                // Can push live tasks past the cap; the poll then moves the last running entry
                // back to the wait queue.
                GoToDownload(item.address,item.path, ref taskId);
                item.taskId = taskId;
                item.playing = true;
                m_DownloadQueue.RemoveAt(index);
                m_DownloadingQueue.Insert(0,item);
            }

            stopEvent = new PlayOnlineStopEvent(StopPlayOnlineHandler);
            return taskId;
        }

        /// <summary>
        /// Returns 0 unless the path is running and its task is in downloadBlocks.
        /// </summary>
        public float    GetScheduleForPlaying(string path)
        {
            float percent = 0;
            int index = 0;

            if((index = m_DownloadingQueue.FindIndex((DownloadInfo elem)=>{
                    return Exist(elem.path,path);
                })) >= 0)
            {
                DownloadInfo item = m_DownloadingQueue[index];
                DownloadBase task = null;

                if(downloadBlocks.TryGetValue(path,out task))
                {
                    percent = task.Download_GetPercent();
                }
            }

            return percent;
        }
        #endregion
    }
}
