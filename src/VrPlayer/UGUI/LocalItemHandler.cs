/*
 * Handles one entry in the local file browser. UpdateItem binds a path: a directory shows a folder
 * icon, and a file shows a movie icon and resets the thumbnail and media-info state. While
 * enabled, ThumbnailProcess polls every 0.1 s. It first tries a cached thumbnail that still
 * matches the file's size and write time; otherwise it runs a capture through PlayControl, limited
 * to 5000 ms, and stores the result on disk and in the database. Hovering a file polls media info
 * until it reaches the media context menu. A click opens a directory or plays the file with the
 * folder's files as its playlist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VrPlayer.Environment;
using VrPlayer.Library;
using VrPlayer.DatabaseHelper;
using VrPlayer.PlayController;
using VrPlayer.Views;
using VrPlayer.UGUI;
using VrPlayer.Preference;
using System;
using System.IO;

namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(Button))]
    public class LocalItemHandler : ScrollButtonClick, IPointerEnterHandler, IPointerExitHandler, IItemInterface
    {
        [Header("Extend UI controller elements")]
        public GameObject m_ControllerPanel;
        public GameObject m_MainMenu;
        public GameObject addressField;

        [Header("Set the item icon, such fold and movie icon")]
        public Sprite folderIcon;
        public Sprite movieIcon;
        public int imageWidth = 200;
        public int imageHeight = 152;
        public Image m_FileImage;

        [Header("Media info display menu")]
        public GameObject mediaContextObj;        // "MediaContextMenu"
        private MediaInfoUpdate mediaContext
        {
            get
            {
                if (_mediaContext == null)
                {
                    _mediaContext = mediaContextObj.GetComponent<MediaInfoUpdate>();
                }
                return _mediaContext;
            }
        }
        private MediaInfoUpdate _mediaContext;

        /// <summary>
        /// Capture time limit in milliseconds, compared with differences of Library.GetTimeInMs.
        /// </summary>
        private float getImageMaxDuring = 5000;

        private AddressController addressController;

        private UGUI_PlayerController playControlActions;
        /// <summary>
        /// For the bound file, loadImage means a capture has started and not been stopped.
        /// gotImage, gotImageFromLocal and gotImageFail end thumbnail work until UpdateItem binds
        /// another file and clears them.
        /// </summary>
        private bool isFile;                                    // 確認是否是檔案類型
        private bool loadImage;                                 // 載入圖片的標誌
        private bool gotImage;                                  // 圖片的標誌
        private bool gotImageFail;                              // 載入圖片失敗標誌
        private bool gotImageFromLocal;                         // 成功的從本地端取得圖片標誌
        private byte[] m_ImageData;                             // 保存圖片的緩存
        private VrPlayer.PlayController.FileInfo m_RecordInfo;	// 記錄媒體訊息
        private float startLoadTime;							// 記錄時間差值
        private string fileName = string.Empty;                 // 檔案路徑與名稱
        /// <summary>
        /// Media-info progress for the bound file: bIsStart once a session has started, bGotInfo
        /// once data arrived. UpdateItem resets both only when a file is bound.
        /// </summary>
        private bool bGotInfo;
        private bool bIsStart;
        /// <summary>
        /// Snapshot of the file's size and write time, taken in UpdateItem and used both to
        /// validate and to record the cached thumbnail.
        /// </summary>
        private System.IO.FileInfo m_VideoFileInfo;

        private TextRolling _stripScript;
        private Text _describe;
        private ContentImmediate _contentSize;
        private RectTransform _stripTextRect;
        private Texture2D _imageTexture;

        private TextRolling stripScript
        {
            get
            {
                if (_stripScript == null)
                {
                    //Child not active but also need to get component
                    _stripScript = GetComponentInChildren<TextRolling>(true);
                }
                return _stripScript;
            }
        }
        private Text describe
        {
            get
            {
                if (_describe == null)
                {
                    _describe = GetComponentInChildren<Text>();
                }
                return _describe;
            }
        }
        private ContentImmediate contentSize
        {
            get
            {
                if (_contentSize == null)
                {
                    _contentSize = describe.GetComponent<ContentImmediate>();
                }
                return _contentSize;
            }
        }
        private RectTransform stripTextRect
        {
            get
            {
                if (_stripTextRect == null)
                {
                    _stripTextRect = stripScript.GetComponent<RectTransform>();
                }
                return _stripTextRect;
            }
        }
        private Texture2D imageTexture
        {
            get
            {
                if (_imageTexture == null)
                {
                    // Created once and reused for every file bound to this item.
                    // LoadRawTextureData reads the thumbnail bytes as raw RGBA32 pixels of this
                    // size, 200 × 152 × 4 = 121,600 bytes with the default dimensions.
                    _imageTexture = new Texture2D(imageWidth, imageHeight, TextureFormat.RGBA32, false);
                }
                return _imageTexture;
            }
        }

        public void Awake()
        {
            // Both controllers come from objects assigned in the inspector and must be set before
            // this runs.
            playControlActions = m_ControllerPanel.GetComponent<UGUI_PlayerController>();
            addressController = addressField.GetComponent<AddressController>();
        }

        private void OnEnable()
        {
            //驅動每0.1秒取得視訊縮圖
            InvokeRepeating("ThumbnailProcess", 0.05f, 0.1f);
        }

        private void OnDisable()
        {
            CancelInvoke("ThumbnailProcess");
            // A capture left running when the item is hidden is stopped; a finished or failed one
            // was already stopped.
            if (loadImage && !gotImage)
            {
                // 關閉停止載入影像 , 無可取得的縮圖
                PlayControl.instance.Thumbnail_Stop();
                LogManager.Warn("[LocalItemHandler] file " + fileName + " couldn't get, PlayControl.unloadFile call ");
            }
        }

        /// <summary>
        /// 每次回主目錄與檔案夾目錄前先取得檔名是否存在 , 可直接省略從本地端取得縮圖再進行一次計算 , 加快取得縮圖的過程
        /// 先由 fileName 去搜尋本地是否存在對應的縮圖
        /// </summary>
        bool LoadFromLocal()
        {
            // A cache hit needs a database record for the path, the same byte length, the same
            // formatted write time, and the thumbnail file still present. A file rewritten since
            // caching therefore misses and is captured again. Depends on m_VideoFileInfo set by
            // UpdateItem.
            bool getRecord = false;
            string writeTime = string.Empty;
            LocalVideoRecord localRecord = DatabaseHelper.DatabaseHelper.LocalVideo_GetRecordByFileName(fileName);
            if (localRecord != null)
            {
                writeTime = Library.Library.System_DateToString(m_VideoFileInfo.LastWriteTime);
                if (localRecord.FileSize == m_VideoFileInfo.Length && writeTime.Equals(localRecord.LastWriteTime) )
                {
                    if (ThumbnailHelper.instance.ExistThumbnailLocal(fileName) == true)
                    {
                        getRecord = true;
                    }
                }
            }
            return getRecord;
        }

        /// <summary>
        /// 讀取縮圖 , 先取得圖片再顯示圖片
        /// </summary>
        private void ThumbnailProcess()
        {
            string thumbnailName = string.Empty;
            string writeTime = string.Empty;
            //只判斷滑鼠指向是否是檔案 , 是則取影像
            if (isFile && !gotImageFail && !gotImage && !gotImageFromLocal)
            {
                // 檔案的情況下去再檢查是否存在相同檔名的快取
                if(LoadFromLocal() == true)
                {
                    // A cache hit skips capture entirely and is drawn below in this same tick.
                    ThumbnailHelper.instance.ReadThumbnailLocal(out m_ImageData, fileName);
                    gotImageFromLocal = true;
                }
                else if (!gotImage)
                {
                    // load image process
                    if (!loadImage)
                    {
                        // first time to start thumb capture
                        if (PlayControl.instance.Thumbnail_Start(fileName, imageWidth, imageHeight))
                        {
                            LogManager.Warn("[LocalItemHandler] file " + fileName + " has been loaded ");
                            loadImage = true;
                            startLoadTime = Library.Library.GetTimeInMs();
                        }
                    }
                    else if (Mathf.Abs(Library.Library.GetTimeInMs() - startLoadTime) > getImageMaxDuring)
                    {
                        /// 時間超過 5000ms , 取得縮圖失敗 , 30fps => 5 secs
                        gotImageFail = true;
                        loadImage = false;
                        PlayControl.instance.Thumbnail_Stop();
                        LogManager.Warn("[LocalItemHandler] file " + fileName + " couldn't get, PlayControl.unloadFile call ");
                    }
                    else
                    {
                        //Getting video record process
                        if (PlayControl.instance.Thumbnail_GetData(out m_ImageData) && m_ImageData != null)
                        {
                            gotImage = true;
                            loadImage = false;
                            LogManager.Warn("[LocalItemHandler] file " + fileName + " has been gotten ");
                            PlayControl.instance.Thumbnail_Stop();
                            // Get last write time
                            writeTime = Library.Library.System_DateToString(m_VideoFileInfo.LastWriteTime);
                            ThumbnailHelper.instance.WriteThumbnailLocal(m_ImageData, fileName, ref thumbnailName);
                            LocalVideoRecord localRercord = new LocalVideoRecord()
                            {
                                FileName = fileName, FileSize = m_VideoFileInfo.Length, LastWriteTime = writeTime, ThumbName = thumbnailName
                            };
                            DatabaseHelper.DatabaseHelper.LocalVideo_InsertRecordOrUpdate(localRercord);
                        }
                    }
                }
                // Drawing happens only in the tick where the image arrives; from the next tick the
                // guard above skips this method.
                if(gotImage || gotImageFromLocal)
                {
                    // Draw thumbnail
                    imageTexture.LoadRawTextureData(m_ImageData);
                    imageTexture.Apply();
                    // The sprite covers the whole texture with a centred pivot.
                    m_FileImage.sprite = Sprite.Create(imageTexture, new Rect(0, 0, imageWidth, imageHeight), new Vector2(0.5f, 0.5f));
                }
            }
        }

        /// <summary>
        /// 目錄下的影片全都該放入清單準備播放
        /// </summary>
        private void PlayMedia(string file)
        {
            List<ProgramInfo> playList = new List<ProgramInfo>();

            // Add new list informations
            List<string> ctx = new List<string>(addressController.GetFileContext());
            // Every entry of the folder's current listing is added as a playlist item marked
            // complete, and the clicked file is named as the one to start with.
            ctx.ForEach(
                delegate(string elem)
                {
                    playList.Add(new ProgramInfo() { path = elem, complete = true});
                }
            );

            // Building play context for playerController using
            PlayContext playContext = new PlayContext(file, playList);

            playControlActions.SetPlayContext(playContext);
            playControlActions.Player_Start(false, false, false);
        }

        #region MouseEvent
        public override void OnScrollButtonClick()
        {
            LogManager.Debug("OnScrollButtonClick fileName = " + fileName);
            // Paths that are neither a directory nor a file do nothing on click.
            if (Library.Library.IsDirectory(fileName))
            {
                // add text and dir path
                string dirPath = Library.Library.GetPostfix(fileName);
                
                // check protected access
                if(Library.Library.GetAccessProtected(fileName) == false)
                {
                    addressController.LocalDisplayOptCb(dirPath);
                }
            }
            else if (Library.Library.IsFile(fileName))
            {
                // pass path to address controller to play due to play list in there.                
                PlayMedia(fileName);

                // The player controller view is opened after the play context has been handed
                // over.
                ViewRoot.instance.OnClickUi(new UGUI_PlayerControllerContext());
            }
        }
        #endregion
        #region MouseEvent
        public void OnPointerEnter(PointerEventData eventData)
        {
            // start media info process
            if (Library.Library.IsFile(fileName))
            {
                // Polls at once and then every 0.05 s until GetMediaInfo or OnPointerExit cancels
                // it.
                InvokeRepeating("GetMediaInfo", 0f, 0.05f);
            }

            stripScript.enabled = true;
        }
        #endregion
        #region MouseEvent
        private void GetMediaInfo()
        {
            //先取得影像大小訊息再比較相同檔名的媒體訊息 , 有改變就更新媒體訊息
            if (!bIsStart && !bGotInfo)
            {
                if (PlayControl.instance.MediaInfo_Start(fileName))
                {
                    bIsStart = true;
                }
            }
            if (bIsStart && !bGotInfo)
            {
                bGotInfo = PlayControl.instance.MediaInfo_GetData(out m_RecordInfo);
            }
            
            // Once data has arrived it stays in m_RecordInfo, so a later hover on the same file
            // rebuilds the menu from it without a new session.
            if (bIsStart && bGotInfo && m_RecordInfo != null)
            {
                MediaInfo info = new MediaInfo()
                {
                    name = Library.Library.GetPostfix(fileName), frameRate = m_RecordInfo.videoSteam.fps, videoFormat = m_RecordInfo.videoSteam.codecName,
                    resolution = string.Format("{0}X{1}", m_RecordInfo.videoSteam.width, m_RecordInfo.videoSteam.height)
                };

                PlayControl.instance.GetTracksName(m_RecordInfo.audioStreams, out info.tracks);
                PlayControl.instance.GetSubtsName(m_RecordInfo.subtStreams, out info.subts);
                mediaContext.RefrashMediaInfo(info);

                // The session is closed and polling stops as soon as the menu has the info.
                PlayControl.instance.MediaInfo_Stop();
                CancelInvoke("GetMediaInfo");
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            stripScript.enabled = false;


            // stop media info process
            PlayControl.instance.MediaInfo_Stop();
            CancelInvoke("GetMediaInfo");
        }
        #endregion

        /// <summary>
        /// Rebinds this pooled entry to a new path given as a string in v. It stops any capture
        /// still running for the previous file before the state is replaced.
        /// </summary>
        public void UpdateItem(GameObject item, object v)
        {
            Vector2 textVector = Vector2.zero;

            fileName = (string)v;
            gameObject.name = fileName;
            
            if (Library.Library.IsDirectory(fileName))
            {
                m_FileImage.sprite = folderIcon;
                if (loadImage && !gotImage)
                {
                    PlayControl.instance.Thumbnail_Stop();
                }
                // setting false to hover then play context call 
                isFile = false;
                loadImage = false;
            }
            else if (Library.Library.IsFile(fileName))
            {
                // setting default state
                m_FileImage.sprite = movieIcon;
                if (loadImage && !gotImage)
                {
                    // 關閉停止載入影像 , 無可取得的縮圖
                    PlayControl.instance.Thumbnail_Stop();
                    Debug.Log("[LocalItemHandler] file " + fileName + " couldn't get, PlayControl.unloadFile call ");
                }
                // 單次執行 hover 事件
                isFile = true;
                loadImage = false;
                gotImage = false;
                gotImageFail = false;
                gotImageFromLocal = false;
                // 重設縮圖資訊 , 因為可能會在記錄後異動
                m_VideoFileInfo = new System.IO.FileInfo(fileName);
                m_RecordInfo = null;
                // Get media info
                bGotInfo = false;
                bIsStart = false;
            }
            describe.text = Library.Library.GetPostfix(fileName);
            // Resetting the clock here gives a capture started for the new path its full time
            // limit.
            startLoadTime = Library.Library.GetTimeInMs();

            textVector = contentSize.GetPreferredSize();

            // Same centring as the download button: a name narrower than the strip is moved right
            // by half the free width; a wider one is left where it is.
            if (textVector.x < stripTextRect.sizeDelta.x)
            {
                Vector3 local_text_Position = describe.rectTransform.localPosition;
                float modPos_X = (stripTextRect.sizeDelta.x - textVector.x) * 0.5f;
                describe.rectTransform.localPosition = new Vector3(modPos_X, local_text_Position.y, local_text_Position.z);
            }
        }
    }
}
