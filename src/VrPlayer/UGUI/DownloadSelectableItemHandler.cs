/*
 * Drives a button that stands for one download folder. It shows a selected or unselected image
 * depending on whether that folder matches the configured download path. Start names the object
 * and centres its label. OnEnable re-checks the image against pathController.addressString each
 * time the button appears. Pointer enter and exit switch the rolling text on and off.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VrPlayer.Environment;
using VrPlayer.Library;

namespace VrPlayer.UGUI
{
    [RequireComponent(typeof(Button))]
    public class DownloadSelectableItemHandler : MonoBehaviour
    {
        private const string imagePath = "Image";
        public Sprite selected;
        public Sprite unselected;
        
        private TextRolling stripScript;
        private Image displayImage;
        public DownloadPathController pathController;

        void Awake()
        {
            // Needs a child named "Image"; ChangeDownloadImage writes its sprite.
            displayImage = gameObject.transform.Find(imagePath).GetComponent<Image>();
        }

        // Use this for initialization
        void Start()
        {
            float modPos_X = 0;
            Text postfx;
            Vector3 local_text_Position = Vector3.zero;
            ContentImmediate textSize = null;
            Vector2 textVector = Vector2.zero;
            RectTransform stripRect = null;

            // The label text below is derived from this fixed name.
            gameObject.name = "MMDownload";
            postfx = GetComponentInChildren<Text>();

            postfx.text = Library.Library.GetPostfix(gameObject.name);

            //Child not active but also need to get component
            stripScript = GetComponentInChildren<TextRolling>(true);
            textSize = postfx.GetComponent<ContentImmediate>();
            textVector = textSize.GetPreferredSize();

            stripRect = stripScript.GetComponent<RectTransform>();
            // A label narrower than the strip is moved right by half the free width, so a 120-wide
            // label in a 200-wide strip goes to x = 40. A label at least as wide as the strip
            // keeps its position.
            if (textVector.x < stripRect.sizeDelta.x)
            {
                local_text_Position = postfx.rectTransform.localPosition;
                modPos_X = (stripRect.sizeDelta.x - textVector.x) * 0.5f;
                postfx.rectTransform.localPosition = new Vector3(modPos_X, local_text_Position.y, local_text_Position.z);
            }
        }

        public void ChangeDownloadImage(string path)
        {
            // The stored download path is treated as a file path: doubled separators are
            // collapsed, the file name is dropped, and any trailing separator is trimmed before
            // comparing.
            string downloadPath = EnvironmentVariable.downloadPath;
            // With no download path set, the sprite is left as it is.
            if (!string.IsNullOrEmpty(downloadPath))
            {
                string sep = Path.DirectorySeparatorChar.ToString();
                downloadPath = downloadPath.Replace(sep + sep, sep);
                //移除檔名
                downloadPath = Path.GetDirectoryName(downloadPath);
                //移除尾附/
                if (downloadPath.EndsWith(sep))
                {
                    downloadPath = downloadPath.Substring(0, downloadPath.Length-1);
                }
                // Only a trailing separator is trimmed from the given path, so "/data/movies/"
                // compares as "/data/movies".
                if (path.EndsWith(sep))
                {
                    path = path.Substring(0, path.Length-1);
                }

                // The comparison is exact and case-sensitive: "/data//movies/a.mp4" reduces to
                // "/data/movies", which selects the folder "/data/movies/".
                if (downloadPath.Equals(path))
                {
                    displayImage.sprite = selected;
                }
                else
                {
                    displayImage.sprite = unselected;
                }
            }
        }

        private void OnEnable()
        {
            ChangeDownloadImage(pathController.addressString);
        }

        #region MouseEvent
        public void OnPointerEnter(PointerEventData eventData)
        {
            // The label scrolls only while the pointer is over the button.
            stripScript.enabled = true;
        }
        public void OnPointerExit(PointerEventData eventData)
        {
            stripScript.enabled = false;
        }
        #endregion
    }
}
