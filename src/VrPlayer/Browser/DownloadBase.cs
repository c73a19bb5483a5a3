/*
 * Defines a base download task that holds a source URL, a store path, an exit handler and a task
 * id. Its restart, stop and cancel methods do nothing, and its size and percent queries return
 * zero, all as virtual members for subclasses to override. A static list is shared by every
 * instance and handed out only as a copy.
 */
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.Library;
namespace VrPlayer.Browser
{
    public class DownloadBase
    {
        protected static List<DownloadBase> downloadBlocks = new List<DownloadBase>();

        public static List<DownloadBase> Download_GetAllBlocks()
        {
            // Returns a new list, so callers can iterate or change it without touching the shared
            // one.
            return new List<DownloadBase>(downloadBlocks);
        }


        public string m_DownloadUrl = string.Empty;
        public const string tmpFilePostfix = ".tmp";
        public string m_StorePath = string.Empty;
        /// <summary>
        /// -1 means no id has been assigned; the taskId property reads and writes it directly.
        /// </summary>
        protected int m_TaskId = -1;
        
              
        public int taskId
        {
            get { return m_TaskId; }
            set { m_TaskId = value; }
        }


        public DownloadScheduleHandler downloadSizeChanged;
        public HttpInterfaceError errorCode;
        protected DownloadEventHandler m_StopHandler = null;

        /// <summary>
        /// Only stores the arguments; no download starts here.
        /// </summary>
        public DownloadBase(string url, string fileName, DownloadEventHandler exit)
        {
            m_DownloadUrl = url;
            m_StorePath = fileName;           
            m_StopHandler = exit;
        }


        public virtual void Download_Restart()
        {
           
        }

        public virtual void Download_Stop()
        {
          
        }

        public virtual void Download_Cancel()
        {
          
        }

        public virtual long Download_GetFileSize()
        {
            return 0;
        }

        public virtual long Download_GetCompleteSize()
        {
            return 0;
        }
        /// <summary>
        /// Returns 0, as do the two size queries above, unless a subclass overrides it.
        /// </summary>
        public virtual float Download_GetPercent()
        {
            return 0;
        }
    }
}
