/*
 * Drives one row of the watch-history list, whose GameObject name holds the video's full path.
 * Hovering shows the delete button, narrows and scrolls the title, and starts reading the file's
 * stream details through PlayControl. A short tap, detected by the ScrollButtonClick base, either
 * plays the file with the whole history as its play context or shows a missing-file message. The
 * delete button removes the row from its parent list and then deletes its database record. Fetched
 * details are kept in recordInfo until the object is enabled again.
 */
using UnityEngine;
using System.Collections;
using VrPlayer.Library;
using VrPlayer.Views;
using VrPlayer.PlayController;
using VrPlayer.Front;
using VrPlayer.DatabaseHelper;
using System.Collections.Generic;
using UnityEngine.UI;
using VrPlayer.Environment;
using VrPlayer.Launcher;
using VrPlayer.Browser;
using VrPlayer.Netcast;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(Button)) ]
    public class UGUI_RecordHandle : ScrollButtonClick, IPointerEnterHandler, IPointerExitHandler
    {

        [Header ("Media info display menu" ) ]
        public GameObject mediaContextObj;
        public GameObject playControlPanel;
        public GameObject mainMenu;
        public string absoluteFileName;
        GameObject btn_delete;
        UGUI_PlayerController controlActions;

        Text m_RecordText;

        MediaInfoUpdate mediaContext;
        VrPlayer.PlayController.FileInfo recordInfo;

        bool getInfoSuccess;
        bool loadSuccess;
        float startLoadTime;

        //最长获取视频信息的时间
        float getFileInfoMaxDuring = 3 * 1000;


        TextRolling stripScript;

        /// <summary>
        /// Every hover overwrites this with the text panel's real width, so 550 is only used if
        /// OnPointerExit runs before any OnPointerEnter.
        /// </summary>
        float defaultWidth = 550;

        #region Event
        public void OnPointerEnter(PointerEventData eventData)
        {
            btn_delete.SetActive(true);
            // Details are only requested for paths that exist as files; for a missing file the
            // info panel is not touched.
            if(Library.Library.IsFile(gameObject.name))
            {
                StartCoroutine(GetMediaInfo());
            }

            //移动文字
            stripScript.enabled = true;
            RectTransform rt = stripScript.transform as RectTransform;
            if(rt!=null)
            {
                defaultWidth = rt.rect.width;
                // Makes room for the delete button plus a 10-unit gap: a 550-wide title beside an
                // 80-wide button becomes 460. The width before shrinking stays in defaultWidth so
                // OnPointerExit can restore it.
                float width = defaultWidth - (btn_delete.transform as RectTransform).rect.width - 10;
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            btn_delete.SetActive(false);

            RectTransform rt = stripScript.transform as RectTransform;

            if(rt!=null)
            {
                LogManager.Debug(gameObject.name + " OnPointerExit textRollPanel.rect = " + rt.rect);

                // Puts back the width saved on enter before the scrolling script is switched off.
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, defaultWidth);
            }
            stripScript.enabled = false;
        }

        #endregion
       
        private void Awake()
        {
			// The row must have a direct child named DeleteButton, whose click is wired to
			// DeleteRecord.
			btn_delete = transform.Find ("DeleteButton").gameObject;

			btn_delete.GetComponent<Button> ().onClick.AddListener (DeleteRecord);
            stripScript = GetComponentInChildren<TextRolling>(true);
        }

        private void OnEnable()
        {
            //初始化变量
            recordInfo = null;
            // Clearing the cache and both flags here means details are read again each time the
            // row is enabled.
            getInfoSuccess = false;
            loadSuccess = false;
        }

        private void OnDisable()
        {
            // A row hidden while its details are read loses its coroutine: the reader it started is
            // closed here, so the other lists can start theirs.
            if (loadSuccess && !getInfoSuccess)
            {
                PlayControl.instance.MediaInfo_Stop();
            }
        }

        public override void Start()
        {
            // base.Start must run first, because it caches the RectTransform and threshold that
            // tap detection uses.
            base.Start();
            m_RecordText = GetComponentInChildren<Text>();

            
            // The object's name is taken as the file's full path; the label shows
            // Library.Library.GetPostfix of it.
            absoluteFileName = gameObject.name;
            if (!string.IsNullOrEmpty(absoluteFileName))
            {
                m_RecordText.text = Library.Library.GetPostfix(absoluteFileName);
            }

            controlActions = playControlPanel.GetComponent<UGUI_PlayerController>();

            mediaContext = mediaContextObj.GetComponent<MediaInfoUpdate>();
            
            getInfoSuccess = false;
            loadSuccess = false;
        }

        //获取播放历史记录文件
        List<ProgramInfo> GetHistoryRecords()
        {
    
            // Opens its own PlayHistory handle and closes it once the list is built. Entries keep
            // the order GetAllRecordsDesc returns, and an entry counts as complete when its
            // Downloading field is 0. A null result gives an empty list.
            PlayHistory ph = new PlayHistory();
            List<PlayHistoryRecord> phrList=new List<PlayHistoryRecord>();

            phrList = ph.GetAllRecordsDesc<PlayHistoryRecord>();
            List<ProgramInfo> programs = new List<ProgramInfo>();

            if (phrList != null)
            {
                foreach (PlayHistoryRecord value in phrList)
                {
                    programs.Add(new ProgramInfo() { path = value.FileName, complete = (value.Downloading == 0) });

                }

            }

            ph.Close();

            return programs;
        }

        //播放视频
        void PlayMedia(string file)
        {
            //设置播放列表
            PlayContext playContext;
           
            List<ProgramInfo> records = GetHistoryRecords();

            // The context pairs the clicked file with every history entry, and it is set on the
            // controller before Player_Start is called.
            playContext = new PlayContext(file, records);


            controlActions.SetPlayContext(playContext);

            //播放视频
            controlActions.Player_Start(false, false, false);
           
        }

        //隐藏当前界面，显示视频界面
        public override void OnScrollButtonClick()
        {
            // Runs only for a short, still tap as judged by ScrollButtonClick.OnDrop. The path is
            // read from the name again, so a file deleted after the list was built gets the
            // current-language missing-file prompt instead of playback.
            LogManager.Debug("-------- Play the movie -------- name = " + gameObject.name);

            string absoluteFileName = gameObject.name;

            //存在该文件
            if (Library.Library.IsFile(absoluteFileName))
            {
                PlayMedia(absoluteFileName);
                ViewRoot.instance.OnClickUi(new UGUI_PlayerControllerContext());
                return;
            
            }
            else
            {
                MessageBoxHelper.instance.DisplayMessage(MenuOptionString.m_CurrentLanguage.filePrompt);
            }

        }

        void DeleteRecordDB()
        {
            LogManager.Debug (" Delete the record on data base --------");

            PlayHistory ph = new PlayHistory();
            // The record is looked up by the row's name, which is the file path, and then deleted
            // by its Id.
            PlayHistoryRecord delRecord = ph.GetByName(gameObject.name);
            ph.DeleteRecord<PlayHistoryRecord>(delRecord.Id);

            ph.Close();
        }

		public void DeleteRecord()
		{
			LogManager.Debug ("-------- Delete the movie --------");

			// The row leaves its parent ContentItemHandler list before its database record is
			// removed.
			ContentItemHandler parentList = GetComponentInParent<ContentItemHandler> ();
            parentList.RemoveItem(gameObject);

            DeleteRecordDB ();
        }

		//获得媒体信息
		private IEnumerator GetMediaInfo()
		{
			string fileName = this.gameObject.name;

            //缓存
            if (recordInfo != null)
            {
                // With cached details, this builds the panel data from the video stream's frame
                // rate, codec and size (for example 1920X1080), adds the audio and subtitle track
                // names, and sends it to the info panel.
                MediaInfo info = new MediaInfo();
                //设置媒体信息
                info.name = Library.Library.GetPostfix(fileName);
                info.frameRate = recordInfo.videoSteam.fps;
                info.videoFormat = recordInfo.videoSteam.codecName;
                info.resolution = string.Format("{0}X{1}", recordInfo.videoSteam.width, recordInfo.videoSteam.height);

                PlayControl.instance.GetTracksName(recordInfo.audioStreams, out info.tracks);
                PlayControl.instance.GetSubtsName(recordInfo.subtStreams, out info.subts);

                mediaContext.RefrashMediaInfo(info);
                yield break;
            }


            startLoadTime = Library.Library.GetTimeInMs();
            while (true)
			{
				// Without a cache, this polls once per frame from the time stamped above. The first
				// pass calls MediaInfo_Start. If that returns false, the next frame tries again, until
				// 3000 ms have passed since the stamp.
				yield return null;

				//获取信息成功则关闭流
				if (!getInfoSuccess)
				{
                    if (!loadSuccess)
                    {
                        loadSuccess = PlayControl.instance.MediaInfo_Start(fileName);
                        getInfoSuccess = !loadSuccess && Mathf.Abs(Library.Library.GetTimeInMs() - startLoadTime) > getFileInfoMaxDuring;
                    }
                    else
                    {
                        // After a successful start, each frame asks for the data. Getting it, or
                        // more than 3000 ms passing since the stamp, stops the reader and ends the
                        // loop.
                        if (PlayControl.instance.MediaInfo_GetData(out recordInfo))
                        {
                            getInfoSuccess = true;
                            PlayControl.instance.MediaInfo_Stop();
                        }
                        else if (Mathf.Abs(Library.Library.GetTimeInMs() - startLoadTime) > getFileInfoMaxDuring)
                        {
                            //获取视频等输入信息超时
                            getInfoSuccess = true;
                            PlayControl.instance.MediaInfo_Stop();
                        }
                    }

				}

				//h获得信息结束退出
				if (getInfoSuccess)
				{
					// The panel is updated from the filled recordInfo. Because getInfoSuccess stays
					// set, a file that timed out is not read again until OnEnable clears the flag.
					if (recordInfo != null)
					{
						StartCoroutine(GetMediaInfo());
					}
					break;
				}
			}
		}
	}
}
