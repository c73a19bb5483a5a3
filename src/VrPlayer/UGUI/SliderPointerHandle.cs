/*
 * Reports press and release on a slider handle through the public handlerPressed flag and two
 * UnityEvents that pass the pointer data on, logging each.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using VrPlayer.Library;


namespace VrPlayer.UGUI
{
    public class SliderHandleEvent : UnityEvent<PointerEventData> { }


    public class SliderPointerHandle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool handlerPressed = false;
        public SliderHandleEvent sliderHandlerPressed = new SliderHandleEvent();
        public SliderHandleEvent sliderHandlerReleased = new SliderHandleEvent();

        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            VrPlayer.Library.LogManager.Debug("-------------- SliderPointerHandle OnPointerDown--------- ");

            handlerPressed = true;
            sliderHandlerPressed.Invoke(eventData);
        }

        public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            VrPlayer.Library.LogManager.Debug("-------------- SliderPointerHandle OnPointerUp--------- ");

            // Unity sends the release to the object that got the press, so this clears the flag
            // even when the pointer is released elsewhere.
            handlerPressed = false;
            sliderHandlerReleased.Invoke(eventData);
        }


    }
}
