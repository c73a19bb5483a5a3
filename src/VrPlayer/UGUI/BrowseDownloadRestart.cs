/*
 * Restart button on a download row. Hover swaps its background sprite and reports enter and exit
 * to the row's item handler; releasing the pointer asks that handler to restart its download.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VrPlayer.UGUI
{
    public class BrowseDownloadRestart : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
    {
        public Image background;
        public Sprite spriteHighlight;
        public Sprite spriteNormal;

        private BrowseDownloadItemHandler browseItem;//检测下载状态
        // Use this for initialization
        void Start()
        {
            // The row handler is found under the background image, including inactive children.
            browseItem = background.transform.GetComponentInChildren<BrowseDownloadItemHandler>(true);

        }

        //reset按钮需要用到的处理逻辑
        public void OnPointerEnter(PointerEventData eventData)
        {
            background.sprite = spriteHighlight;
            browseItem.OnChildEnter();
        }

        public void OnPointerExit(PointerEventData eventData)
        {

            background.sprite = spriteNormal;
            browseItem.OnChildExit();
        }
        /// <summary>
        /// 重新下载
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            
            // DownloadRestart does nothing for folder rows.
            browseItem.DownloadRestart();

           

        }
        
    }

}
