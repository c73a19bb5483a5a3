/*
 * Delete button on a download row. Hover swaps its background sprite and forwards enter and exit
 * to the row's item handler; releasing the pointer removes the row from the list and deletes the
 * row's download record from the database.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.DatabaseHelper;

namespace VrPlayer.UGUI
{
    public class BrowseDownloadDelete : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
    {
        public Image background;
        public Sprite spriteHighlight;
        public Sprite spriteNormal;
       
        private GameObject parent;
        private BrowseDownloadItemHandler browseItem;//检测是否删除
        //处理删除组件
        BrowseDownloadDisplayContent displayContent;
        // Use this for initialization
        void Start()
        {
            // The row handler is looked up under the background image, including inactive
            // children; the row itself is this button's parent.
            browseItem = background.transform.GetComponentInChildren<BrowseDownloadItemHandler>(true);
            parent = transform.parent.gameObject;
            displayContent = GetComponentInParent<BrowseDownloadDisplayContent>();

        }

        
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
            // The row is removed from the list even when it has no record, as happens for a folder
            // row.
            displayContent.RemoveItem(parent);
            //并将数据库对应的数据删除掉
            if (browseItem.current != null)
            {
                DatabaseHelper.DatabaseHelper.BrowseDownload_DeleteRecord(browseItem.current);
            }
        }
        
    }

}
