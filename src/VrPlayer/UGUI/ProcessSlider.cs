/*
 * Slider that tells short presses apart from drags. OnInitializePotentialDrag records the press
 * time. Once a drag has lasted more than delta (200 ms), sliderHandlerPressed fires once, and at
 * the end of the drag sliderHandlerReleased fires if more than delta has passed, otherwise
 * sliderHandlerClicked. A pointer up with no drag also fires sliderHandlerClicked. The handle is
 * tinted pressedColor while held.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VrPlayer.Library;
using UnityEngine;


namespace VrPlayer.UGUI
{

    public class ProcessHandleEvent : UnityEvent<PointerEventData>
    {

    }

    class ProcessSlider :Slider,IEndDragHandler
    {
        /// <summary>
        /// Milliseconds from Library.GetTimeInMs, compared with delta in the same unit.
        /// </summary>
        float startDragTime;
        /// <summary>
        /// dragBegin limits sliderHandlerPressed to one call per gesture; dragging decides whether
        /// OnPointerUp treats the release as a click.
        /// </summary>
        bool dragBegin;
        bool dragging;


        public ProcessHandleEvent sliderHandlerPressed = new ProcessHandleEvent();
        public ProcessHandleEvent sliderHandlerReleased = new ProcessHandleEvent();

        public ProcessHandleEvent sliderHandlerClicked = new ProcessHandleEvent();

        public Color pressedColor = new Color(200/255f, 200 / 255f,1, 1f);


        

        //+CASE #216867 触发时间差200ms
        float delta = 200;
        //-CASE #216867



        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
            base.OnInitializePotentialDrag(eventData);

            startDragTime = Library.Library.GetTimeInMs();
            dragBegin = false;
            dragging = false;
        }

        public override void OnDrag(PointerEventData eventData)
        {
            // Example: a first move at 150 ms fires nothing; a move at 250 ms fires
            // sliderHandlerPressed, and dragBegin makes the later moves skip it.
            base.OnDrag(eventData);
            dragging = true;

            //+CASE #216867
            if (!dragBegin && (Mathf.Abs(Library.Library.GetTimeInMs() - startDragTime) > delta))
                //-CASE #216867
            {
                LogManager.Debug("----------- ProcessSlider begin ");
                sliderHandlerPressed.Invoke(eventData);
                dragBegin = true;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Elapsed time alone picks the event: a 150 ms drag ends as a click and a 300 ms drag
            // as a release.
            dragging = false;

            //+CASE #216867
            if ((Mathf.Abs(Library.Library.GetTimeInMs() - startDragTime) > delta))
            //-CASE #216867
            {
                LogManager.Debug("----------- ProcessSlider end ");
                sliderHandlerReleased.Invoke(eventData);
            }
            else
            {
                LogManager.Debug("----------- ProcessSlider click ");
                sliderHandlerClicked.Invoke(eventData);
            }

        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            targetGraphic.color = pressedColor;
        }


        public override void OnPointerUp(PointerEventData eventData)
        {
            // A press with no drag movement counts as a click, however long it was held.
            if (!dragging)
            {
                LogManager.Debug("----------- ProcessSlider click ");
                sliderHandlerClicked.Invoke(eventData);

            }

            base.OnPointerUp(eventData);
            // Undoes the pressedColor tint applied in OnPointerDown.
            targetGraphic.color = Color.white;
        }




    }
}
