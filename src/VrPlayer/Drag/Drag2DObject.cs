/*
 * Drags an object across a fixed plane under the pointer. On drag start a temporary RectTransform
 * copying the object's position, rotation and scale is created, and each pointer event is
 * projected onto that helper's plane to get a world position. Because the helper is never moved,
 * every projection lands on the plane the object had when the drag began. Positions whose shifted
 * screen centre would be MAX_DISTANCE or more from the headset are rejected with the border
 * prompt. OnEndDrag destroys the helper and releases the followers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.UGUI;
using VrPlayer.Library;
using VrPlayer.Front;

namespace VrPlayer.Drag
{
    public class Drag2DObject : DragController
    {
        private RectTransform dragTransform;
        private GameObject rectTemplate;
        public override void Awake()
        {
            base.Awake();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

        }
        public override void Start()
        {
            base.Start();
        }
        public override void OnBeginDrag(PointerEventData eventData)
        {
            LogManager.Debug("OnBeginDrag");
            base.OnBeginDrag(eventData);
            this.BeginFollow();
            // A new helper object is created for each drag and destroyed again in OnEndDrag.
            this.rectTemplate = new GameObject( "RectTransform" );
            this.dragTransform = this.rectTemplate.AddComponent<RectTransform>();
            this.dragTransform.position = this.transform.position;
            this.dragTransform.rotation = this.transform.rotation;
            this.dragTransform.localScale = this.transform.localScale;
            SetDragPosition(eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            SetDragPosition(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            LogManager.Debug("OnEndDrag");
            base.OnEndDrag(eventData);
            this.dragTransform = null;
            GameObject.Destroy( this.rectTemplate );
            this.rectTemplate = null;
            this.EndFollow();
        }

        /// <summary>
        /// Does nothing when no helper exists, which is the case before OnBeginDrag and after
        /// OnEndDrag, or when the pointer ray does not hit the helper's plane.
        /// </summary>
        private void SetDragPosition(PointerEventData eventData)
        {
            // note cam can be null for overlay
            Vector3 worldPos;
            if (this.dragTransform &&
                RectTransformUtility.ScreenPointToWorldPointInRectangle(
                    this.dragTransform,
                    eventData.position,
                    eventData.pressEventCamera,
                    out worldPos ))
                {
                    if ( efficientOperation(worldPos) )
                    {
                        base.transform.position = worldPos;
                        MessageBoxHelper.instance.DisplayMessage(string.Empty);
                    }
                    else
                    {
                        MessageBoxHelper.instance.DisplayMessage(MenuOptionString.m_CurrentLanguage.borderPrompt); 
                    }
                }
        }
    }
}
