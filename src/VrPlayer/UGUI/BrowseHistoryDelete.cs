/*
 * Delete button on a history row. Hover swaps the background sprite and forwards enter and exit to
 * the row's handler; releasing the pointer removes the row, deletes its database record and
 * deletes the two images saved for it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.DatabaseHelper;
using VrPlayer.Library;

namespace VrPlayer.UGUI
{
    public class BrowseHistoryDelete : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
    {
        public Image background;
        public Sprite spriteHighlight;
        public Sprite spriteNormal;
        private BrowserHistoryHandler browseItem;//检测是否删除
        private GameObject parent;
        BrowseHistoryContent displayContent;
        // Use this for initialization
        void Start()
        {
            browseItem = background.transform.GetComponentInChildren<BrowserHistoryHandler>(true);
            // The row to remove is this button's parent object.
            parent = transform.parent.gameObject;
            displayContent = GetComponentInParent<BrowseHistoryContent>();

        }

        //重写三个方法， Mouse effect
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
        /// 仅做删除
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            // The row leaves the list even when it has no bound record.
            displayContent.RemoveItem(parent);
            //并将数据库对应的数据删除掉
            if (browseItem.currentRecord != null)
            {
                DatabaseHelper.DatabaseHelper.BrowseHistory_DeleteRecord(browseItem.currentRecord);
                // Thumbnail and icon are both stored under the record's ThumbnailPath name, in
                // separate folders.
                ThumbnailHelper.instance.DeleteThumbnailHistory(browseItem.currentRecord.ThumbnailPath);
                ThumbnailHelper.instance.DeleteIconHistory(browseItem.currentRecord.ThumbnailPath);
            }
        }
        
    }

}
