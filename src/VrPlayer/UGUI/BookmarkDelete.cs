/*
 * Delete control for one bookmark row. Hovering swaps its background sprite and forwards enter and
 * exit to the row's item handler. Releasing the pointer removes the row from the enclosing
 * bookmark list and, if the row holds a bookmark record, deletes that record and its stored
 * images.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using VrPlayer.DatabaseHelper;
    using VrPlayer.Library;
    public class BookmarkDelete : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
    {
        public Image background;
        public Sprite spriteHighlight;
        public Sprite spriteNormal;

        private BookmarkItemHandler browseItem;
        private GameObject parent;
        private BookmarkDisplayContent displayContent;
        void Start()
        {
            browseItem = background.transform.GetComponentInChildren<BookmarkItemHandler>(true);
            parent = this.transform.parent.gameObject;
            displayContent = GetComponentInParent<BookmarkDisplayContent>();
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
        public void OnPointerUp(PointerEventData eventData)
        {
            // The row leaves the list before the record check, so a row with no record is still
            // removed from view.
            displayContent.RemoveItem(parent);
            if(browseItem.currentMark != null)
            {
                DatabaseHelper.Bookmark_DeleteRecord(browseItem.currentMark);

                // The thumbnail and icon files share the record's ThumbnailPath name, so the same
                // value deletes both.
                ThumbnailHelper.instance.DeleteThumbnailBookmark(browseItem.currentMark.ThumbnailPath);
                ThumbnailHelper.instance.DeleteIconBookmark(browseItem.currentMark.ThumbnailPath);
            }

        }
    }
}
