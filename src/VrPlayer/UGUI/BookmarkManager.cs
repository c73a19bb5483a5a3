/*
 * Shows bookmarks. Each time the panel is enabled it reads all bookmark records from the database,
 * keeps them in bookmarkRecords and loads their addresses into the child display, which it unloads
 * again on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.DatabaseHelper;
using VrPlayer.Environment;

namespace VrPlayer.UGUI
{
    /// <summary>
    /// 书签管理模块
    /// </summary>
    public class BookmarkManager : MonoBehaviour
    {
        /// <summary>
        /// 内存中的书签记录
        /// </summary>
        public List<BookmarkRecord> bookmarkRecords;
        /// <summary>
        /// 内容显示组件
        /// </summary>
        BookmarkDisplayContent bookmarkContent;
		// Use this for initialization
		private void Awake ()
        {
            bookmarkContent = GetComponentInChildren<BookmarkDisplayContent>(true);
        }

        private void OnEnable()
        {
            //加载数据库里的书签记录到内存
            bookmarkRecords = DatabaseHelper.DatabaseHelper.Bookmark_GetAllRecordsDescByTime();
            List<string> addrs = new List<string>();
            bookmarkRecords.ForEach(param =>
            {
                addrs.Add(param.Address);
            });
            // The home page is always the first entry, ahead of the stored bookmarks, even when
            // there are none.
            addrs.Insert(0, EnvironmentVariable.homePageAddress);//添加HomePage
            //将记录添加到显示组件并显示
            bookmarkContent.LoadData(addrs);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void OnDisable()
        {
            bookmarkContent.UnloadData();
        }
    }

}
