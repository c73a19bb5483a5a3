/*
 * Confirmation handler that removes all history records from the database, empties the history
 * list when a manager is assigned, and deletes the saved history images.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Library;

namespace VrPlayer.UGUI
{
    public class BrowseHistoriesDrop : ConfirmationBox
    {
        public BrowseHistoryManager browseManager;
        override public void ConfirmHandler()//点击确定之后的处理逻辑
        {
            //清空当前数据库
            DatabaseHelper.DatabaseHelper.BrowseHistory_DeleteAllRecords();
            //更新可视化界面
            if (browseManager != null)
            {
                browseManager.DeleteAllRecords();
            }
            //删除历史记录产生的相关图片文件
            ThumbnailHelper.instance.DeleteAllHistoryImages();

        }


    }
}
