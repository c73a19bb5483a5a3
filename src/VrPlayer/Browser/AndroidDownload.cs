using UnityEngine;

using VrPlayer.Environment;
using VrPlayer.Library;

namespace VrPlayer.Browser
{
    public class AndroidDownload : DownloadBase
    {
        private AndroidJavaObject mNativeDownload;
        private Download download;

        public AndroidDownload(string url, string fileName, DownloadEventHandler exit) : base(url, fileName, exit)
        {
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

            mNativeDownload = new AndroidJavaObject("com.alnelix.vrbrowser.Downloader", url, fileName, curActivity);
            m_TaskId = (int)mNativeDownload.Call<long>("DownloadFile");
            LogManager.Info("m_TaskId = " + m_TaskId);
            if (m_TaskId >= 0)
            {
                downloadBlocks.Add(this);

                download = AndroidDGO.AddComponent<Download>();
                download.target = this;
                LogManager.Info("AndroidDownload download.target = " + (download.target != null).ToString());
            }
        }

        private static GameObject _AndroidDGO = null;
        private static GameObject AndroidDGO
        {
            get
            {
                if (_AndroidDGO == null)
                {
                    _AndroidDGO = new GameObject("AndroidDownload");
                }
                return _AndroidDGO;
            }
        }

        public override long Download_GetFileSize()
        {
            return download.GetTotal();
        }

        public override long Download_GetCompleteSize()
        {
            return download.GetCompleted();
        }

        public override float Download_GetPercent()
        {
            return download.GetPercent();
        }

        public override void Download_Restart()
        {
            m_TaskId = (int)mNativeDownload.Call<long>("DownloadFile");
        }

        public override void Download_Stop()
        {
            download.Stop();
        }

        public override void Download_Cancel()
        {
            download.Cancel();
        }

        enum ErrCode
        {
            PENDING = 1,
            RUNNING = 1 << 1,
            PAUSED = 1 << 2,
            SUCCESSFUL = 1 << 3,
            FAILED = 1 << 4,
        }
        private class Download : MonoBehaviour
        {
            public AndroidDownload target = null;
            bool m_CancelQueue = false;
            bool m_StopQueue = false;
            float percent = 0;
            long completed = 0;
            long total = 0;

            void Awake()
            {
                if(target != null)
                {
                    LogManager.Info("Awake taskId = " + target.taskId);
                }
                else
                {
                    LogManager.Error("Awake taskId == null ");
                }

            }

            void Update()
            {
                long errCode = 0;
                bool finish = false;
                long task = 0;
                if (target != null)
                {
                    task = target.taskId;
                    if (Time.frameCount % 20 == 0 && NativeGetStatus(task, ref completed, ref total, ref errCode))
                    {
                        percent = total > 0 ? completed * 1.0f / total : 0;
                        LogManager.Info("taskId = " + task + " completed = " + completed + " total = " + total + " percent = " + percent + " err = " + (ErrCode)(int)errCode);

                        if (target.downloadSizeChanged != null)
                        {
                            target.downloadSizeChanged(percent, target.m_StorePath);
                        }

                        if ((ErrCode)(int)errCode == ErrCode.FAILED)
                        {
                            target.errorCode = HttpInterfaceError.Hir_UnknowErr;
                            finish = true;
                        }
                        if ((ErrCode)(int)errCode == ErrCode.RUNNING && percent >= 1.0f)
                        {
                            target.errorCode = HttpInterfaceError.Hir_Success;
                            finish = true;
                        }
                        if ((ErrCode)(int)errCode == ErrCode.SUCCESSFUL)//download completed.
                        {
                            percent = 1.0f;
                            finish = true;
                            target.errorCode = HttpInterfaceError.Hir_Success;
                        }
                    }

                    // finish callback.
                    if (finish && target.m_StopHandler != null)
                    {
                        target.m_StopHandler(target);
                    }
                    //cancel.
                    if (m_CancelQueue && task >= 0)
                    {
                        target.mNativeDownload.Call("CancelDownload");

                        AndroidDownload.downloadBlocks.Remove(target);

                        m_CancelQueue = false;
                        target.taskId = -1; //reset
                        Destroy(this);
                    }
                    else if (m_StopQueue && task >= 0)         //stop 
                    {
                        target.mNativeDownload.Call("StopDownload");
                        m_StopQueue = false;

                        AndroidDownload.downloadBlocks.Remove(target);

                        target.taskId = -1; //reset                    
                        Destroy(this);
                    }
                }
            }

            bool NativeGetStatus(long task, ref long current, ref long total, ref long errCode)
            {
                long[] getStatus = target.mNativeDownload.Call<long[]>("GetDownloadStatus");

                if (getStatus != null && getStatus.Length == 3)
                {
                    current = getStatus[0];
                    total = getStatus[1];
                    errCode = (int)getStatus[2];
                    return true;
                }

                return false;
            }

            public long GetTotal()
            {
                return total;
            }

            public long GetCompleted()
            {
                return completed;
            }

            public float GetPercent()
            {
                return percent;
            }

            public void Cancel()
            {
                m_CancelQueue = true;
            }

            public void Stop()
            {
                m_StopQueue = true;
            }
        }
    }
}
