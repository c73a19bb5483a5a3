/*
 * Controls one entry of the local video browser. UpdateItem assigns a path to the entry and resets
 * its state. For video files, a repeating ThumbnailProcess tick either loads a cached thumbnail or
 * asks PlayControl to extract one, then stores the result on disk and in the database. Hovering
 * over a file polls PlayControl for media info and shows it in the MediaInfoUpdate panel. Clicking
 * a file starts playback, using the display's listing as the playlist, and switches to the player
 * view.
 */
namespace VrPlayer.UGUI
{
    using DatabaseHelper;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using VrPlayer.Front;
    using VrPlayer.Library;
    using VrPlayer.PlayController;
    using VrPlayer.Views;

    [RequireComponent(typeof(Button))]
    public class VideoItemHandler : ScrollButtonClick, IPointerEnterHandler, IPointerExitHandler, IItemInterface
    {
        [Header("Extend UI controller elements")]
        public GameObject m_ControllerPanel;
        public GameObject m_MainMenu;

        [Header("Set the item icon, such fold and movie icon")]
        public Sprite folderIcon;
        public Sprite movieIcon;
        public Image m_FileImage;

        [Header("Media info display menu")]
        public GameObject mediaContextObj;

        private UGUI_PlayerController playControlActions;
        private bool isFile;
        private bool loadImage;
        private bool gotImage;
        private bool gotImageFail;
        private bool gotImageFromLocal;
        /// <summary>
        /// Thumbnail extraction timeout in milliseconds (5 * 1000 = 5000), compared against
        /// differences of Library.GetTimeInMs.
        /// </summary>
        private float getImageMaxDuring = 5 * 1000;
        private byte[] m_ImageData;
        private VrPlayer.PlayController.FileInfo m_RecordInfo;
        private float startLoadTime;
        private bool bGotInfo;
        private bool bIsStart;
        private string fileName = string.Empty;
        private System.IO.FileInfo m_VideoFileInfo;
        private VideoesDisplay videoDisplay;
        /// <summary>
        /// imageWidth and imageHeight set both the size requested from PlayControl and the texture
        /// the raw bytes are loaded into. ARGB32 uses 4 bytes per pixel, so 200 × 152 needs 121,600
        /// bytes.
        /// </summary>
        public int imageWidth = 200;
        public int imageHeight = 152; 
        private MediaInfoUpdate _mediaContext;
        private TextRolling _stripScript;
        private Text _describe;
        private ContentImmediate _contentSize;
        private RectTransform _stripTextRect;
        private Texture2D _imageTexture;

        /// <summary>
        /// This and the following properties look up their component on first use and cache it. A
        /// destroyed Unity object compares equal to null, so it is looked up again.
        /// </summary>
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

        private TextRolling stripScript
        {
            get
            {
                if (_stripScript == null)
                {
                    _stripScript = this.GetComponentInChildren<TextRolling>(true);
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
                    _describe = this.GetComponentInChildren<Text>();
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
                    _imageTexture = new Texture2D(imageWidth, imageHeight, TextureFormat.ARGB32, false);
                }
                return _imageTexture;
            }
        }

        public void Awake()
        {
            playControlActions = m_ControllerPanel.GetComponent<UGUI_PlayerController>();
            videoDisplay = this.GetComponentInParent<VideoesDisplay>();
            if (videoDisplay == null)
            {
                LogManager.Error("videoDisplay == null");
            }
        }

        /// <summary>
        /// Polls every 0.1 s, starting after 0.05 s, for as long as the item is enabled.
        /// </summary>
        private void OnEnable()
        {
            InvokeRepeating("ThumbnailProcess", 0.05f, 0.1f);
        }

        /// <summary>
        /// A started but unfinished extraction is stopped so it is not left running after the item
        /// is hidden.
        /// </summary>
        private void OnDisable()
        {
            CancelInvoke("ThumbnailProcess");
            if (loadImage && !gotImage)
            {
                PlayControl.instance.Thumbnail_Stop();
                LogManager.Warn("[LocalItemHandler] file " + this.fileName + " couldn't get, PlayControl.unloadFile call ");
            }
        }

        /// <summary>
        /// The cache is used only if a database record exists for the path, its stored size and
        /// last-write time both match the file now, and the thumbnail file exists. Any change to
        /// the video forces a new extraction.
        /// </summary>
        private bool LoadFromLocal()
        {
            bool ret = false;
            LocalVideoRecord record = DatabaseHelper.LocalVideo_GetRecordByFileName(fileName);
            if (record != null)
            {
                string lastWatiteTime = Library.System_DateToString(m_VideoFileInfo.LastWriteTime);
                if (record.FileSize == m_VideoFileInfo.Length && lastWatiteTime.Equals(record.LastWriteTime) && ThumbnailHelper.instance.ExistThumbnailLocal(fileName))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Works as a per-tick state machine. On a cache hit it reads the stored bytes. Otherwise
        /// one tick starts extraction, retrying on later ticks while PlayControl refuses, and later
        /// ticks poll for data until it arrives or 5 s pass. A timeout sets gotImageFail, which
        /// blocks further attempts until UpdateItem resets it.
        /// </summary>
        private void ThumbnailProcess()
        {
            string thumbnailName = string.Empty;
            string lastWatiteTime = string.Empty;

            // Directories, and items that have already succeeded or failed, skip all work. As a
            // result the texture is built only on the tick that obtains the bytes.
            if (this.isFile && !this.gotImageFail && !this.gotImage && !gotImageFromLocal)
            {
                if (LoadFromLocal())
                {
                    ThumbnailHelper.instance.ReadThumbnailLocal(out m_ImageData, this.fileName);
                    gotImageFromLocal = true;
                }
                else if (!this.gotImage) 
                {
                    if (!this.loadImage)
                    {
                        if (PlayControl.instance.Thumbnail_Start(this.fileName, imageWidth, imageHeight))
                        {
                            LogManager.Warn("[LocalItemHandler] file " + this.fileName + " has been loaded ");
                            this.loadImage = true;
                            this.startLoadTime = Library.GetTimeInMs();
                        }
                    }
                    else if (Mathf.Abs(Library.GetTimeInMs() - startLoadTime) > getImageMaxDuring)
                    {
                        this.gotImageFail = true;
                        this.loadImage = false;
                        PlayControl.instance.Thumbnail_Stop();
                        LogManager.Warn("[LocalItemHandler] file " + this.fileName + " couldn't get, PlayControl.unloadFile call ");
                    }
                    else 
                    {
                        if (PlayControl.instance.Thumbnail_GetData(out m_ImageData))
                        {
                            // A successful call can still yield null data, in which case the next
                            // tick polls again.
                            if (m_ImageData != null)
                            {  
                                this.gotImage = true;
                                this.loadImage = false;
                                LogManager.Warn("[LocalItemHandler] file " + this.fileName + " has been gotten ");
                                PlayControl.instance.Thumbnail_Stop();

                                //write to local DB
                                lastWatiteTime = Library.System_DateToString(m_VideoFileInfo.LastWriteTime);
                                // The file's size and last-write time are saved with the thumbnail
                                // name so that LoadFromLocal accepts this cache next time.
                                ThumbnailHelper.instance.WriteThumbnailLocal(m_ImageData, this.fileName, ref thumbnailName);
                                LocalVideoRecord record = new LocalVideoRecord()
                                {
                                    FileName = this.fileName,
                                    FileSize = m_VideoFileInfo.Length,
                                    LastWriteTime = lastWatiteTime,
                                    ThumbName = thumbnailName
                                };
                                DatabaseHelper.LocalVideo_InsertRecordOrUpdate(record);
                            }
                        }
                    }
                }

                if (gotImage || gotImageFromLocal)
                {
                    imageTexture.LoadRawTextureData(m_ImageData);
                    imageTexture.Apply();
                    m_FileImage.sprite = Sprite.Create(imageTexture, new Rect(0, 0, imageWidth, imageHeight), new Vector2(0.5f, 0.5f));
                }
            }
        }

        /// <summary>
        /// The listing is copied into a new list, and every entry becomes a ProgramInfo marked
        /// complete. The clicked file is passed as the one to start.
        /// </summary>
        private void PlayMedia(string file)
        {
            List<ProgramInfo> playList = new List<ProgramInfo>();
            PlayContext pcontext;
            List<string> list = new List<string>(this.videoDisplay.contents);

            list.ForEach( elem => {
                playList.Add(new ProgramInfo { path = elem , complete = true});
            });

            pcontext = new PlayContext(file, playList);
            this.playControlActions.SetPlayContext(pcontext);
            this.playControlActions.Player_Start(false, false, false);
        }

        /// <summary>
        /// Only files start playback. Clicking a directory does nothing here.
        /// </summary>
        public override void OnScrollButtonClick()
        {
            LogManager.Debug("OnScrollButtonClick fileName = " + fileName);
            if (Library.IsFile(fileName))
            {
                PlayMedia(fileName);
                ViewRoot.instance.OnClickUi(new UGUI_PlayerControllerContext());
            }
        }

        /// <summary>
        /// For files, starts polling media info every 0.05 s. In every case it starts the name
        /// rolling and shows the full path in the display's address field.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (Library.IsFile(fileName))
            {
                InvokeRepeating("GetMediaInfo", 0.0f, 0.05f);
            }

            stripScript.enabled = true;           

            if(videoDisplay == null)
            {
                LogManager.Error("videoDisplay == null");
            }
            else if (videoDisplay.addressContext == null) 
            {
                LogManager.Error("addressContext == null");
            }

            this.videoDisplay.addressContext.text = fileName;
        }

        /// <summary>
        /// Runs in three stages across ticks: start the query until PlayControl accepts it, poll
        /// until data arrives, then build a MediaInfo, push it to the panel, stop the query and
        /// cancel polling. The flags and m_RecordInfo persist until UpdateItem, so hovering again
        /// after a success redisplays the stored info on the first tick without starting a new
        /// query.
        /// </summary>
        private void GetMediaInfo()
        {
            if (!this.bIsStart && !this.bGotInfo)
            {
                if (PlayControl.instance.MediaInfo_Start(this.fileName))
                {
                    this.bIsStart = true;
                }
            }

            if (this.bIsStart && !this.bGotInfo)
            {
                this.bGotInfo = PlayControl.instance.MediaInfo_GetData(out m_RecordInfo);
            }
            
            if (this.bIsStart && this.bGotInfo && m_RecordInfo != null)
            {
                // The resolution reads as width X height, for example "1920X1080". The frame rate
                // stays numeric so that MediaInfoUpdate can format it.
                MediaInfo info = new MediaInfo()
                {
                    name = Library.GetPostfix(fileName),
                    frameRate = m_RecordInfo.videoSteam.fps,
                    videoFormat = m_RecordInfo.videoSteam.codecName,
                    resolution = string.Format("{0}X{1}", m_RecordInfo.videoSteam.width, m_RecordInfo.videoSteam.height)
                };
                PlayControl.instance.GetTracksName(m_RecordInfo.audioStreams, out info.tracks);
                PlayControl.instance.GetSubtsName(m_RecordInfo.subtStreams, out info.subts);
                mediaContext.RefrashMediaInfo(info);

                PlayControl.instance.MediaInfo_Stop();
                CancelInvoke("GetMediaInfo");
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            stripScript.enabled = false;
            PlayControl.instance.MediaInfo_Stop();
            CancelInvoke("GetMediaInfo");
        }

        /// <summary>
        /// Called when the entry gets a new path, v, which must be a string. Directories get the
        /// folder icon and are skipped by ThumbnailProcess. Files show the movie icon until a
        /// thumbnail loads, and all thumbnail and media info state is reset so the new file is
        /// processed from scratch. A path that is neither keeps its previous icon and flags.
        /// </summary>
        public void UpdateItem(GameObject item, object v)
        {
            Vector2 displaySize = Vector2.zero;

            this.fileName = (string)v;
            this.gameObject.name = this.fileName;

            if (Library.IsDirectory(fileName))
            {
                this.m_FileImage.sprite = this.folderIcon;
                this.isFile = false;

            }
            else if (Library.IsFile(fileName))
            {
                this.m_FileImage.sprite = this.movieIcon;

                // A thumbnail still being extracted for the previous path is stopped before the
                // flags are cleared.
                if(this.loadImage && !this.gotImage)
                {
                    PlayControl.instance.Thumbnail_Stop();
                    Debug.Log("[LocalItemHandler] file " + this.fileName + " couldn't get, PlayControl.unloadFile call ");
                }

                this.isFile = true;
                this.loadImage = false;
                this.gotImage = false;
                this.gotImageFail = false;
                gotImageFromLocal = false;
                m_VideoFileInfo = new System.IO.FileInfo(fileName);
                //updte media info
                this.m_RecordInfo = null;
                this.bGotInfo = false;
                this.bIsStart = false;
            }

            describe.text = Library.GetPostfix(fileName); 
            this.startLoadTime = Library.GetTimeInMs();

            displaySize = contentSize.GetPreferredSize();
            // Centers a label that is narrower than the strip by setting its x to half the free
            // width; a 300-wide strip and a 180-wide label give x = 60. Wider labels keep their
            // position.
            if (displaySize.x < stripTextRect.sizeDelta.x)
            {
                //set center
                Vector3 textPos = describe.rectTransform.localPosition;
                float offset = (stripTextRect.sizeDelta.x - displaySize.x) * 0.5f;
                describe.rectTransform.localPosition = new Vector3(offset, textPos.y, textPos.z);
            }
        }
    }
}
