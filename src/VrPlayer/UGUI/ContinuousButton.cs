/*
 * Button with the pressed text tint that also raises onButtonDown and onButtonUp, so listeners can
 * tell when a press starts and when it ends, as a held key needs.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class ContinuousButton : ButtonFontColor, IPointerEnterHandler, IPointerExitHandler
    {
        [System.Serializable]
		public class ContinuousButtonEvent : UnityEngine.Events.UnityEvent{}

		public ContinuousButtonEvent onButtonDown   = new ContinuousButtonEvent();
		public ContinuousButtonEvent onButtonUp     = new ContinuousButtonEvent();

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
			// The events fire after the base colour change; the enter and exit handlers below do
			// nothing.
			onButtonDown.Invoke();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
			onButtonUp.Invoke();
        }

		public void OnPointerEnter(PointerEventData eventData)
		{
		}
		public void OnPointerExit(PointerEventData eventData)
		{
		}


    }
}
