/*
 * Text button that treats a press followed by a drop whose world positions differ vertically by
 * less than clickDelta as a click. It then raises one event carrying the button itself and one
 * carrying the pointer data. The press point is saved in OnPointerDown and compared in OnDrop,
 * both projected onto this button's rectangle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
namespace VrPlayer.UGUI{
    public class MultifunctionalButtonEvent : UnityEvent<MultifunctionalButton>{}

    public class MultifunctionalButton :TextColoredButton,IDropHandler
    {
        public TextFontEvent scrollBtnEvent = new TextFontEvent();
        public MultifunctionalButtonEvent multiFuncBtnEvent = new MultifunctionalButtonEvent();
        public override void OnPointerDown (PointerEventData eventData)
        {
            base.OnPointerDown (eventData);
            m_StartDrag = Vector3.zero;
            RectTransformUtility.ScreenPointToWorldPointInRectangle (m_ThisRt,eventData.position,eventData.enterEventCamera,out m_StartDrag);
        }

        public void OnDrop(PointerEventData eventData)
        {
            Vector3 endDrag = Vector3.zero;            
            RectTransformUtility.ScreenPointToWorldPointInRectangle (m_ThisRt,eventData.position,eventData.enterEventCamera,out endDrag);
            // Only the vertical drift counts, so a sideways drag of any length still passes as a
            // click.
            float dis = Mathf.Abs (m_StartDrag.y - endDrag.y);
            if ( dis< clickDelta){
                OnMultiFuncButtonClick ();
                OnScrollButtonClick (eventData);
            }
        }

        private void OnScrollButtonClick(PointerEventData eventData){
            if (scrollBtnEvent != null) {
                scrollBtnEvent.Invoke(eventData);
            }
        }

        private void OnMultiFuncButtonClick(){
            if (multiFuncBtnEvent != null) {
                multiFuncBtnEvent.Invoke (this);
            }
        }
    

        protected override void Start ()
        {
            base.Start ();
            Vector3[] corners = new Vector3[4];
            m_ThisRt = this.GetComponent<RectTransform> ();
            m_ThisRt.GetWorldCorners (corners);
            // Corners run bottom-left, top-left, top-right, so corner 0 to 1 is the height and 0
            // to 2 the diagonal; the minimum is therefore the world height, e.g. 0.2 for a 0.6 by
            // 0.2 button, replacing the serialized 1.0.
            float maxdis = Vector3.Distance (corners [0], corners [1]);
            clickDelta = Vector3.Distance (corners [0], corners [2]);
            // always regard the min distance of corners for self
            clickDelta = Mathf.Min (clickDelta, maxdis);
        }

        public float clickDelta = 1.0f;
        private Vector3 m_StartDrag;
        private RectTransform m_ThisRt;
    }
}
