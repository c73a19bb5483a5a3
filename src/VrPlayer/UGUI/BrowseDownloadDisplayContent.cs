using UnityEngine;

namespace VrPlayer.UGUI
{
    /// <summary>
    /// 显示文件，显示文件夹.与BrowseHistoryItemHandler的主逻辑大体相似
    /// </summary>
    public class BrowseDownloadDisplayContent : UILoopContent<BrowseDownloadItemHandler>
    {
    }
}
