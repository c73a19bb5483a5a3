/*
 * Confirmation handler that clears every download record from the database, then empties the
 * downloads list when a manager is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Library;

namespace VrPlayer.UGUI
{
    public class BrowseDownloadsDrop : ConfirmationBox
    {
        /// <summary>
        /// 更新可视化界面
        /// </summary>
        public BrowseDownloadManager downloadManager;

        override public void ConfirmHandler()
        {
            //清空当前数据库
            DatabaseHelper.DatabaseHelper.BrowseDownload_DeleteAllRecords();
            //但不删除文件，只在UI界面上删除
            if (downloadManager != null)
            {
                downloadManager.DeleteAllRecords();
            }
           
        }


    }
}
