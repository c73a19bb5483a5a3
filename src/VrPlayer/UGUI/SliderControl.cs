/*
 * Extends the UI slider to report dragging and hover to the ProgressTouch on progressControl, tint
 * its handle while pressed and step its value by adjustDelta. move is Drag only between the start
 * and end of a drag. It is reset to Drop on enable and disable, so a drag cut off by deactivation
 * does not keep the progress bar open.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Library;
using VrPlayer.PlayController;
using VrPlayer.UGUI;
using UnityEngine.EventSystems;

namespace VrPlayer.UGUI
{
    public class SliderControl : Slider, IEndDragHandler, IBeginDragHandler
    {
        public float adjustDelta = 0.01f;
        public GameObject progressControl;          //关联控件，响应鼠标事件
        public TouchType touch;
        public MoveType move;

        private Slider _progress;
        /// <summary>
        /// Must be present on progressControl by Awake; hover events write its hoverChild.
        /// </summary>
        private ProgressTouch touchScript;            //与progressControl相关

        public Color pressedColor = new Color(200.0f / 255, 200.0f / 255, 1.0f, 1.0f);

        Slider progress
        {
            get
            {
                if (this._progress == null)
                {
                    this._progress = gameObject.GetComponent<Slider>();
                }
                return this._progress;
            }

        }


        protected override void Awake()
        {
            base.Awake();

            touchScript = progressControl.GetComponent<ProgressTouch>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            touch = TouchType.Enter;
            move = MoveType.Drop;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            touch = TouchType.Exit;
            move = MoveType.Drop;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            move = MoveType.Drop;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            move = MoveType.Drag;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);

            // Pressing tints the target graphic with pressedColor; release sets plain white, not
            // whatever colour it had before.
            progress.targetGraphic.color = pressedColor;
        }
        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);

            progress.targetGraphic.color = Color.white;
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);

            touchScript.hoverChild = true;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);

            touchScript.hoverChild = false;
        }


        //响应OK键盘事件

        public void IncreaseValue()
        {
            // Steps past 1 are dropped, not clamped: from 0.995 a step of 0.01 gives 1.005, so the
            // value stays at 0.995.
            float newValue = this.progress.value;
            newValue += this.adjustDelta;
            if (newValue <= 1.0f)
                this.progress.value = newValue;
        }

        public void DecreaseValue()
        {
            float newValue = this.progress.value;
            newValue -= this.adjustDelta;
            // Only results at or above zero are kept, so from 0.005 the step is ignored; assigning
            // value also raises the slider's onValueChanged.
            if (newValue >= 0.0f)
                this.progress.value = newValue;
        }
    }
}
