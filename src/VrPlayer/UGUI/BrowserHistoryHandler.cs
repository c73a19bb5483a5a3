/*
 * Drives one recycled row of the history list. UpdateItem receives a record id, finds the record
 * held by BrowseHistoryManager, sets the headline and starts two coroutines that read the
 * thumbnail and icon from local files named by the record's ThumbnailPath. Clicking the row opens
 * the browser panel and posts the record's address under BrowserParamCb. The coroutines are
 * started by name so OnDisable can stop them by name.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.DatabaseHelper;
using VrPlayer.Environment;
using VrPlayer.Library;
using VrPlayer.Views;

namespace VrPlayer.UGUI
{
    /// <summary>
    /// 实现动画的点击响应
    /// </summary>
	[RequireComponent(typeof(Button))]//需要按钮组件，缺少时自动添加
    public class BrowserHistoryHandler : BrowserItemHandler,IItemInterface
    {
        /// <summary>
        /// Folders for saved thumbnails and icons, set in Awake under the persistent data path.
        /// </summary>
        private string thumbnailBase = string.Empty;//IO路径
        private string iconBase = string.Empty;//IO路径
        public BrowseHistoryRecord currentRecord;//当前记录的
        private BrowseHistoryManager m_BrowseHistoryManager;
        private Text headlineText;//记录上的文字描述
        /// <summary>
        /// 加载缩略图
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        IEnumerator LoadThumbnail(string path)
        {
            Texture2D tex = null;
            string sPath = thumbnailBase + @"/" + path;
            //路径将作为协程普通函数参数，负值给了WWW对象，再负值给texture2D
            sPath = @"file://" + sPath;
            WWW www = new WWW(sPath);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                // A failed load falls back to the built-in white texture so the row still gets a
                // sprite.
                tex = Texture2D.whiteTexture;//加载所需的纹理
                LogManager.Warn(www.error + " sPath = " + sPath);
            }
            else if (www.isDone)
            {
                // The starting size is replaced when LoadImageIntoTexture writes the decoded image
                // into the texture.
                tex = new Texture2D(lengthSize, lengthSize);
                www.LoadImageIntoTexture(tex);

            }

            www.Dispose();
            // The previous sprite is released before the new one is made, since the row is reused
            // for other records.
            ReleaseSprite(m_ThumbSprite);
            m_FileImage.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            m_ThumbSprite = m_FileImage.sprite;

        }

        /// <summary>
        /// 加载动态 图标ICON
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        IEnumerator LoadIcon(string path)
        {
            Texture2D tex = null;
            string sPath = iconBase + @"/" + path;
            sPath = @"file://" + sPath;
            WWW www = new WWW(sPath);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                LogManager.Warn(www.error + " sPath = " + sPath);
                // Same fallback and sprite replacement as LoadThumbnail, applied to the icon
                // image.
                tex = Texture2D.whiteTexture;//白色纹理
            }
            else if (www.isDone)
            {
                tex = new Texture2D(lengthSize, lengthSize);
                
                www.LoadImageIntoTexture(tex);
                
            }

            www.Dispose();
            ReleaseSprite(m_IconSprite);
            m_FileIcon.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            m_IconSprite = m_FileIcon.sprite;
          
        }


        protected override void Awake()
        {
            base.Awake();
            thumbnailBase = EnvironmentVariable.persistentDataPath + @"/thumbnail/histories";
            iconBase = Application.persistentDataPath + @"/icon/histories";
            m_BrowseHistoryManager = GetComponentInParent<BrowseHistoryManager>();//获取管理类

            headlineText = GetComponentInChildren<Text>(true);//填充组件

        }

        protected override void UpdateAddressContext()
        {
            context.text = currentRecord.Address;//将每一次访问记录的 地址进行保存显示
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // StopCoroutine by name only stops coroutines started by name, which is how UpdateItem
            // starts them.
            StopCoroutine("LoadThumbnail");
            StopCoroutine("LoadIcon");
        }

        public override void OnScrollButtonClick()
        {
            //返回UGUI_BrowserPanelContext
            ViewRoot.instance.OnClickUi(new UGUI_BrowserPanelContext());
            NotificationCenter.DefaultCenter().PostNotification(this, "BrowserParamCb", currentRecord.Address);//处理 地址
        }

        public void UpdateItem(GameObject item, object v)
        {
            //初始化处理---item.name的唯一性
            string newName = (v as string);
            // v is the record id as a string, and the row object takes it as its name.
            item.name = newName;
            //记录匹配处理
            currentRecord = m_BrowseHistoryManager.browseHistoryRecords.Find(param => param.Id.ToString() == newName);



            // With no matching record, the row keeps its previous images and headline.
            if (currentRecord != null)
            {

                //处理缩略图icon
                
                StartCoroutine("LoadThumbnail", currentRecord.ThumbnailPath);

                // Both coroutines use ThumbnailPath, because the icon file shares the thumbnail's
                // name in the icon folder.
                StartCoroutine("LoadIcon", currentRecord.ThumbnailPath);
                headlineText.text = currentRecord.Headline;
            }
            
        }
    }

}
