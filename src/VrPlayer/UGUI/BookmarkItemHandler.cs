/*
 * Binds one bookmark row to a record. UpdateItem takes an address string and looks it up among the
 * parent BookmarkManager's records. For a record it loads the thumbnail and icon from persistent
 * storage with two coroutines; for the home page address it shows built-in resources instead. The
 * resolved address feeds both the label, through UpdateAddressContext, and the browser request
 * made on click. The coroutines are started and stopped by name so that OnDisable can cancel them.
 */
namespace VrPlayer.UGUI
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using VrPlayer.DatabaseHelper;
    using VrPlayer.Environment;
    using VrPlayer.Library;
    using VrPlayer.Views;

    [RequireComponent(typeof(Button))]
    public class BookmarkItemHandler : BrowserItemHandler, IItemInterface
    {
        public BookmarkRecord currentMark;
        private string currentAddress = string.Empty;

        BookmarkManager m_BookManager;
        Text headlineText;
      
        IEnumerator LoadThumbnail(string path)
        {
            Texture2D tex = null;

            string sPath = EnvironmentVariable.persistentDataPath + "/thumbnail/bookmarks/" + path;
            sPath = "file://" + sPath;
            WWW www = new WWW(sPath);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                tex = Texture2D.whiteTexture;
                LogManager.Error(www.error + " sPath = " + sPath);
            }

            else if (www.isDone)
            {
                // LoadImageIntoTexture replaces this starting size with the image's own size,
                // which is why the sprite rect below uses tex.width and tex.height.
                tex = new Texture2D(lengthSize, lengthSize);
                www.LoadImageIntoTexture(tex);
            }

            www.Dispose();
            ReleaseSprite(m_ThumbSprite);
            m_FileImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            m_ThumbSprite = m_FileImage.sprite;
        }

        /// <summary>
        /// Same steps as LoadThumbnail, but reading from icon/bookmarks and logging a failure only
        /// as a warning.
        /// </summary>
        IEnumerator LoadIcon(string path)
        {
            Texture2D tex = null;

            string sPath = EnvironmentVariable.persistentDataPath + "/icon/bookmarks/" + path;
            sPath = "file://" + sPath;
            WWW www = new WWW(sPath);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                LogManager.Warn(www.error + " sPath = " + sPath);
                tex = Texture2D.whiteTexture;
            }

            else if (www.isDone)
            {
                tex = new Texture2D(lengthSize, lengthSize);
                www.LoadImageIntoTexture(tex);
            }

            www.Dispose();
            ReleaseSprite(m_IconSprite);
            m_FileIcon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            m_IconSprite = m_FileIcon.sprite;
        }

        protected override void Awake()
        {
            base.Awake();

            m_BookManager = GetComponentInParent<BookmarkManager>();
            headlineText = GetComponentInChildren<Text>(true);
		}

        protected override void OnDisable()
        {
            base.OnDisable();
            // String-named StopCoroutine only stops coroutines that were started by name, which is
            // why UpdateItem starts them with strings.
            StopCoroutine("LoadThumbnail");
            StopCoroutine("LoadIcon");
        }

        protected override void UpdateAddressContext()
        {
            context.text = currentAddress;
        }

        public void UpdateItem(GameObject item, object v)
        {
            string newName = (string)v;

            item.name = newName;
            // Find returns the first record with exactly this address, or null. An address that is
            // neither a record nor the home page leaves the previous address, images and headline
            // in place.
            currentMark = m_BookManager.bookmarkRecords.Find(param =>{
                return param.Address == newName;
            });
            if(currentMark != null)
            {
                currentAddress = currentMark.Address;
                disableDel = false;
                StartCoroutine("LoadThumbnail", currentMark.ThumbnailPath);
                StartCoroutine("LoadIcon", currentMark.ThumbnailPath);
                headlineText.text = currentMark.Headline;
            }
            else if(newName.Equals(EnvironmentVariable.homePageAddress))
            {
                currentAddress = EnvironmentVariable.homePageAddress;
                m_FileIcon.sprite = Resources.Load<Sprite>(SystemDefaultConfig.homePageIcon);
                m_FileImage.sprite = Resources.Load<Sprite>(SystemDefaultConfig.homePageThumb);
                headlineText.text = SystemDefaultConfig.homePageHeadline;
                // The home page entry comes from built-in resources and has no record, so deletion
                // is switched off for it.
                disableDel = true;
            }
        }

        public override void OnScrollButtonClick()
        {
            ViewRoot.instance.OnClickUi(new UGUI_BrowserPanelContext());
            NotificationCenter.DefaultCenter().PostNotification(this, "BrowserParamCb", currentAddress);
        }

    }
}
