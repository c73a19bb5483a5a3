/*
 * Declares the download callback delegates and HttpInterfaceError, the codes a download ends with.
 */
using UnityEngine;
namespace VrPlayer.Browser
{
    public delegate void DownloadEventHandler(DownloadBase download);
    public delegate void DownloadScheduleHandler(float percent, string path);
    public delegate void DownloadFail(string path);

    /// <summary>
    /// 下载失败原因
    /// </summary>
    public enum HttpInterfaceError
    {
        /// <summary>
        /// Hir_Success is 0 and the failure reasons count up from 1 to Hir_UnknowErr at 15, so any
        /// nonzero code is one of the failure reasons.
        /// </summary>
        Hir_Success = 0,
        Hir_InitErr,
        Hir_ConnectErr,
        Hir_SendErr,
        Hir_QueryErr,
        Hir_404,
        Hir_IllegalUrl,
        Hir_CreateFileErr,
        Hir_DownloadErr,
        Hir_QueryIPErr,
        Hir_SocketErr,
        Hir_UserCancel,
        Hir_BufferErr,
        Hir_HeaderErr,
        Hir_ParamErr,
        Hir_UnknowErr
    }

}
