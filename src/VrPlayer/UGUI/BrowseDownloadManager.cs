/*
 * Builds a folder view of downloaded files. On enable it reads every download record, groups the
 * paths under the download root into hierarchyMap and shows either the root entries or the folder
 * opened last. Item handlers call GoChildPath to open a folder and GetPlayList to collect playable
 * videos near the file being played, and GoRootPath returns to the top level. m_PrevPath carries
 * the open folder across disable and enable.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.DatabaseHelper;
using VrPlayer.Environment;

namespace VrPlayer.UGUI
{
    /// <summary>
    /// 下载，与历史记录大体相似
    /// </summary>
    public class BrowseDownloadManager : MonoBehaviour
    {
        ///<summary>
        /// 内存中的下载记录
        /// </summary>
        public List<BrowseDownloadRecord> downloadRecords;
        /// <summary>
        /// UI显示
        /// </summary>
        BrowseDownloadDisplayContent downloadContent;
        /// <summary>
        /// BrowserItemHandler，是我们的UI组件,处理进度、下载图标
        /// </summary>
        public List<BrowseDownloadItemHandler> browseHandlers = new List<BrowseDownloadItemHandler>();

        /// <summary>
        /// Keys are the root-level entries: files directly in the download root, each with an empty
        /// list, and each directory that holds files, listing those files.
        /// </summary>
        private Dictionary<string, List<string>> hierarchyMap = new Dictionary<string, List<string>>();

        /// <summary>
        /// Folder set by GoChildPath or GoRootPath, reopened on the next OnEnable if it is still a
        /// key of hierarchyMap.
        /// </summary>
        private string m_PrevPath = string.Empty;

        void Awake()
        {
            downloadContent = GetComponentInChildren<BrowseDownloadDisplayContent>(true);
        }

        void OnEnable()
        {
            //取得文件记录，主要是path这个文件路径的变量
            downloadRecords = DatabaseHelper.DatabaseHelper.BrowseDownload_GetAllRecordsDescByTime();
            hierarchyMap.Clear();
            downloadRecords.ForEach(param =>
            {
                GetHierarchy(param.StorePath, ref hierarchyMap);
                
            });
            //取得记录更新到内存中，将文件树更新到hierarchyMap
            //加载到我们的显示控件
            if (!string.IsNullOrEmpty(m_PrevPath) && hierarchyMap.ContainsKey(m_PrevPath))
            {
                // A copy is passed so the display's list is separate from the one kept in the map.
                downloadContent.LoadData(new List<string>(hierarchyMap[m_PrevPath]));
            }
            else
            {
                downloadContent.LoadData(new List<string>(hierarchyMap.Keys));
            }
        }

        void OnDisable()
        {
            downloadContent.UnloadData();
        }
        /// <summary>
        /// 获取文件信息
        /// </summary>
        /// <param name="path"></param>
        /// <param name="hierarchies"></param>
        void GetHierarchy(string path, ref Dictionary<string, List<string>> hierarchies)
        {
            string dir = string.Empty;
            if (!string.IsNullOrEmpty(path))
            {
                dir = Path.GetDirectoryName(path);//取得文件目录
                // Paths outside the download root are skipped. With root R, R/a.mp4 adds key
                // R/a.mp4 with an empty list, and R/show/e1.mp4 plus R/show/e2.mp4 add key R/show
                // listing both. R/show/s1/x.mp4 adds key R/show/s1 directly, since only the
                // immediate directory is used.
                if (dir.StartsWith(EnvironmentVariable.downloadPath))
                {
                    if (!dir.Equals(EnvironmentVariable.downloadPath))
                    {
                        if (!hierarchies.ContainsKey(dir))
                        {
                            hierarchies.Add(dir, new List<string> { path });
                        }
                        else
                        {
                            hierarchies[dir].Add(path);
                        }
                    }
                    else
                    {
                        if (!hierarchies.ContainsKey(path))
                        {
                            hierarchies.Add(path, new List<string>());
                        }

                    }
                }
            }

        }

        void RefreshContent(List<string> lists)
        {
            // A null or empty list leaves the current content in place; otherwise any loaded items
            // are unloaded before the new list is loaded.
            if (lists != null && lists.Count > 0)
            {
                if (downloadContent.count != 0)
                {
                    downloadContent.UnloadData();
                }
            }
            if (lists != null && lists.Count > 0)
            {
                downloadContent.LoadData(lists);
            }

        }
        /// <summary>
        /// 判断当前文件是否可播放
        /// </summary>
        /// <param name="root"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        bool HasReady(string root, BrowseDownloadRecord item)
        {
            bool res = false;
            string path = item.StorePath;

            //文件不能为空，而且必须是视频文件，而且下载状态不能是失效
            string fileExt = Path.GetExtension(path).ToLower();
            List<string> videoPostfixes = new List<string>(SystemDefaultConfig.videoFilter);
            // Ready means under root, a video extension and not invalid. A finished record needs
            // the final file on disk, while an unfinished one needs the path plus .tmp; for
            // example, x.mp4 at 40 percent is ready when x.mp4.tmp exists.
            if (path.StartsWith(root) && videoPostfixes.Contains(fileExt) && !item.Invalid)
            {
                if (item.Percent >= 1)//如果下载进度大于1，直接检查路径，合理的话，将item置true，（下载完成后，是播放文件，而不是tmp文件）
                {
                    if (File.Exists(path))
                    {
                        res = true;
                    }
                }
                else
                {
                    string tempFile = string.Format("{0}{1}", path, ".tmp");//这一部分是为了  在下载的过程中 就播放
                    if (File.Exists(tempFile))//在下载过程中播放
                    {
                        res = true;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// 遍历子目录，播放逻辑
        /// </summary>
        public bool GetPlayList(string path, ref List<ProgramInfo> playList)
        {
            bool res = false;
            string parent = string.Empty;
            List<BrowseDownloadRecord> readyDownloads = null;
            //更新数据，
            downloadRecords = DatabaseHelper.DatabaseHelper.BrowseDownload_GetAllRecordsDescByTime();
            //取得文件目录，遍历所有record，找到上级目录相同且可以播放的item
            parent = Path.GetDirectoryName(path);
            // Records were just reloaded, so this sees current progress. Any record whose path
            // starts with the file's folder qualifies, including ones in deeper subfolders.
            readyDownloads = downloadRecords.FindAll(item => HasReady(parent, item));
            
            if (readyDownloads != null && readyDownloads.Count > 0)
            {
                for(int i = 0; i < readyDownloads.Count; i++)
                {
                    // Entries keep the order of the reloaded records and mark whether each
                    // download is complete; playList is appended to, not cleared.
                    playList.Add(new ProgramInfo()
                    {
                        path = readyDownloads[i].StorePath,
                       complete = (readyDownloads[i].Percent >= 1)
                    });
                }
                
                res = true;
            }
            // False when no record is ready, and playList is then unchanged.
            return res;
        }

        /// <summary>
        /// 与 历史记录相似
        /// </summary>
        /// <param name="path"></param>
        public void GoChildPath(string path)
        {
            List<string> lists = null;
            Debug.LogFormat("Go to {0} child path ", path);
            // An unknown path leaves the view unchanged but is still stored as the current folder.
            if (hierarchyMap.TryGetValue(path, out lists))
            {
                RefreshContent(lists);
            }
            m_PrevPath = path;
        }

        public void GoRootPath()
        {
            RefreshContent(new List<string>(hierarchyMap.Keys));
            // Stores the root path itself, so OnEnable shows the root entries unless that exact
            // path is a key.
            m_PrevPath = EnvironmentVariable.downloadPath;
        }
        /// <summary>
        /// 清除所有下载记录
        /// </summary>
        public void DeleteAllRecords()
        {
            // Only empties the display; downloadRecords and hierarchyMap keep their entries until
            // the next OnEnable.
            downloadContent.UnloadData();
        }
    }

}
