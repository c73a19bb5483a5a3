/*
 * Runs a yes/no dialog whose children "Definite" and "Negative" fire on pointer release. Each time
 * it is enabled it hooks both buttons, highlights Negative and switches the player to 2D;
 * disabling unhooks them and switches 2D off. Either answer deactivates the object, which runs
 * OnDisable; Definite also first calls ConfirmHandler, which subclasses override to act.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace VrPlayer.UGUI
{

    public class ConfirmationBox : MonoBehaviour
    {
        private const string definite = "Definite";
        private const string negative = "Negative";
        TextColoredButton definiteBtn;
        TextColoredButton negativeBtn;
        /// <summary>
        /// Kept in fields so OnDisable removes the same delegates that OnEnable added.
        /// </summary>
        UnityAction<PointerEventData> definiteEvent;
        UnityAction<PointerEventData> negativeEvent;

        protected virtual void OnEnable()
        {
            this.definiteBtn = transform.Find(ConfirmationBox.definite).GetComponent<TextColoredButton>();
            this.definiteEvent = new UnityAction<PointerEventData>(this.definiteCallback);
            this.definiteBtn.SetTriggerAction(EventTriggerType.PointerUp, this.definiteEvent);
            this.negativeBtn = transform.Find(ConfirmationBox.negative).GetComponent<TextColoredButton>();
            this.negativeEvent = new UnityAction<PointerEventData>(this.negativeCallback);
            this.negativeBtn.SetTriggerAction(EventTriggerType.PointerUp, this.negativeEvent);
            // Negative starts highlighted every time the box opens.
            this.Display(false);
            VrPlayer.PlayController.PlayControl.instance.Transform2D(true);
        }

        protected virtual void OnDisable()
        {
            this.definiteBtn.DeleteTriggerAction(EventTriggerType.PointerUp, this.definiteEvent);
            this.negativeBtn.DeleteTriggerAction(EventTriggerType.PointerUp, this.negativeEvent);
            VrPlayer.PlayController.PlayControl.instance.Transform2D(false);
        }

        /// <summary>
        /// true selects Definite and deselects Negative; false does the opposite.
        /// </summary>
        private void Display(bool delete)
        {
            this.definiteBtn.Selected(delete);
            this.negativeBtn.Selected(!delete);
        }

        public virtual void ConfirmHandler()
        {
        }

        protected virtual void definiteCallback(PointerEventData data)
        {
            this.Display(true);
            // Runs before SetActive(false), so the handler still sees the box active.
            this.ConfirmHandler();
            this.gameObject.SetActive(false);
        }

        protected virtual void negativeCallback(PointerEventData data)
        {
            this.Display(false);
            this.gameObject.SetActive(false);
        }
    }
}
