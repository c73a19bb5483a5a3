/*
 * Swaps context for progress while the pointer hovers this object or a child, or while the slider
 * is dragged, and swaps back once none of these holds. The static selectObject is shared by all
 * instances, so only one progress view opens at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace VrPlayer.UGUI
{
    public class ProgressTouch : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public GameObject context;
        public GameObject progress;

        private const int waitTimes = 3;

        static GameObject selectObject = null;
        SliderControl sliderController;

        bool hoverCurrent = false;
        public bool hoverChild = false;
        int waitCycle = 0;

        void Awake()
        {
            sliderController = progress.transform.GetComponentInChildren<SliderControl>(true);
        }

        /// <summary>
        /// Clears both hover flags so a disable during hover does not leave them set when
        /// re-enabled.
        /// </summary>
        void OnDisable()
        {
            hoverCurrent = false;
            hoverChild = false;
        }

        public void SetHoverStatus(bool enable)
        {
            context.SetActive(!enable);
            progress.SetActive(enable);
        }

        //视频拖动时，打开progress
        void Update()
        {
            if (hoverCurrent || hoverChild || sliderController.move == MoveType.Drag)
            {
                // selectObject == false uses Unity's object-to-bool conversion, which is true only
                // when no progress is recorded as open.
                if (!progress.activeSelf && selectObject == false)
                {
                    SetHoverStatus(true);
                    selectObject = this.progress;
                }
            }

            if (!hoverCurrent && !hoverChild && sliderController.move != MoveType.Drag)
            {
                // waitCycle is reset by OnPointerExit; with waitTimes 3 the idle frames count 0,
                // 1, 2 and hiding happens on the fourth.
                if (waitCycle++ >= waitTimes)
                {
                    if (progress.activeSelf)
                    {
                        SetHoverStatus(false);
                        selectObject = null;
                    }
                }
            }
            
        }

        public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            hoverCurrent = true;
        }

        public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            hoverCurrent = false;
            waitCycle = 0;
        }
    }
}
