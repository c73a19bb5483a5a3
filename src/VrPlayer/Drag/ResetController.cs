/*
 * A drag handle whose only action is opening the ScreenResetConfirmBox when pressed. Start finds
 * the box even if it is inactive. The drag callbacks are empty, so dragging does nothing.
 * OnPointerDown activates the box if one was found.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VrPlayer.UGUI;
using VRTK;

namespace VrPlayer.Drag
{
    public class ResetController : DragController, IPointerDownHandler
    {
        ScreenResetConfirmBox resetMenuBox;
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
            // base.Start is not called here, unlike in most other lifecycle overrides in this
            // class.
            resetMenuBox = VRTK_SharedMethods.FindEvenInactiveComponent<ScreenResetConfirmBox>();
        }

        public override void OnEnable()
        {
            base.OnEnable();
        }

        /// <summary>
        /// Empty, so base.OnDisable is not run.
        /// </summary>
        public override void OnDisable()
        {

        }
        override public void OnBeginDrag(PointerEventData eventData)
        {

        }

        public override  void OnDrag(PointerEventData eventData)
        {
     
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
         
        }

        public override void OnTriggerEnter(Collider other)
        {
            base.OnTriggerEnter(other);
        }

        public override void OnTriggerExit(Collider other)
        {
            base.OnTriggerExit(other);
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            if (resetMenuBox)
                resetMenuBox.gameObject.SetActive(true);
        }

    }
}
