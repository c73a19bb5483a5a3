/*
 * Loads history records from the database each time the panel is enabled and feeds their ids to
 * the scrolling list. Each BrowserHistoryHandler then finds its record in browseHistoryRecords by
 * that id. Disabling or clearing only unloads the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.DatabaseHelper;

namespace VrPlayer.UGUI
{
    /// <summary>
    /// 逻辑：某个历史记录的header和context只显示文字，而thumbnail和icon都是本地保存，
    /// 因为固定的播放页面为了保证图片加载的质量，故需要根据唯一的id，向本地找对应的icon图片和thumbnail背景图片
    /// 去查找路径/Thumbnail/Histories/xxx，和 Path.Combine(Application.persistentDataPath, "icon", "Histories"，“xxx”)，加载后显示
    /// header和context都需要主动从记录中获取，在BrowserHistoryHandler进行加载和处理
    /// </summary>
    public class BrowseHistoryManager : MonoBehaviour
    {
        /// <summary>
        /// 内存中的历史记录
        /// </summary>
        public List<BrowseHistoryRecord> browseHistoryRecords = new List<BrowseHistoryRecord>();
        /// <summary>
        /// 内容对象，和书签对应
        /// </summary>
        BrowseHistoryContent uiLoopContent;
        void Awake()
        {
            uiLoopContent = GetComponentInChildren<BrowseHistoryContent>(true);
        }

        void OnEnable()
        {
            //加载数据库里的历史记录到内存中
            browseHistoryRecords = DatabaseHelper.DatabaseHelper.BrowseHistory_GetAllRecordsDescByTime();
            //加载到ui并显示
            List<string> ids = new List<string>();
            browseHistoryRecords.ForEach(param =>
            {
                // Ids are passed as strings because rows are named and matched by the string form
                // of the id.
                ids.Add(param.Id.ToString());//将历史记录的唯一id加载到我们现实的内容上
            });
            uiLoopContent.LoadData(ids);
        }

        void OnDisable()
        {
            uiLoopContent.UnloadData();
        }

        /// <summary>
        /// 清空所有的历史记录
        /// </summary>
        public void DeleteAllRecords()
        {
            // browseHistoryRecords keeps its entries until the next OnEnable reloads them.
            uiLoopContent.UnloadData();//从界面上删除数据
        }
    }

}
