// Stand-in for VRTK: VRTK_ControllerEvents (button events of one controller; the host and tests raise them through the On<Event> methods).
namespace VRTK
{
    using UnityEngine;

    public struct ControllerInteractionEventArgs
    {
        public float buttonPressure;
        public Vector2 touchpadAxis;
        public float touchpadAngle;
    }

    public delegate void ControllerInteractionEventHandler(object sender, ControllerInteractionEventArgs e);

    /// <summary>
    /// Holds the button state of one controller. Each On<Event> raiser first updates the state that
    /// VRTK keeps for that button (triggerPressed, touchpadTouched, the touchpad axis...) and then
    /// raises the event with this component as sender, as VRTK does.
    /// </summary>
    public class VRTK_ControllerEvents : MonoBehaviour
    {
        public enum ButtonAlias
        {
            Undefined,
            TriggerPress,
            TriggerClick,
            GripPress,
            TouchpadTouch,
            TouchpadPress,
            ButtonOnePress,
            ButtonTwoPress,
            StartMenuPress
        }

        public bool triggerPressed;
        public bool gripPressed;
        public bool touchpadTouched;
        public bool touchpadPressed;
        public bool buttonOnePressed;
        public bool buttonTwoPressed;
        public bool startMenuPressed;

        private Vector2 m_TouchpadAxis = Vector2.zero;

        public event ControllerInteractionEventHandler TriggerPressed;
        public event ControllerInteractionEventHandler TriggerReleased;
        public event ControllerInteractionEventHandler TriggerClicked;
        public event ControllerInteractionEventHandler TriggerUnclicked;
        public event ControllerInteractionEventHandler GripPressed;
        public event ControllerInteractionEventHandler GripReleased;
        public event ControllerInteractionEventHandler TouchpadTouchStart;
        public event ControllerInteractionEventHandler TouchpadTouchEnd;
        public event ControllerInteractionEventHandler TouchpadPressed;
        public event ControllerInteractionEventHandler TouchpadReleased;
        public event ControllerInteractionEventHandler TouchpadAxisChanged;
        public event ControllerInteractionEventHandler ButtonOnePressed;
        public event ControllerInteractionEventHandler ButtonOneReleased;
        public event ControllerInteractionEventHandler ButtonTwoPressed;
        public event ControllerInteractionEventHandler ButtonTwoReleased;
        public event ControllerInteractionEventHandler StartMenuPressed;
        public event ControllerInteractionEventHandler StartMenuReleased;

        public virtual void OnTriggerPressed(ControllerInteractionEventArgs e) { triggerPressed = true; Raise(TriggerPressed, e); }
        public virtual void OnTriggerReleased(ControllerInteractionEventArgs e) { triggerPressed = false; Raise(TriggerReleased, e); }
        public virtual void OnTouchpadTouchStart(ControllerInteractionEventArgs e) { touchpadTouched = true; m_TouchpadAxis = e.touchpadAxis; Raise(TouchpadTouchStart, e); }
        public virtual void OnTouchpadTouchEnd(ControllerInteractionEventArgs e) { touchpadTouched = false; m_TouchpadAxis = Vector2.zero; Raise(TouchpadTouchEnd, e); }
        public virtual void OnTouchpadPressed(ControllerInteractionEventArgs e) { touchpadPressed = true; m_TouchpadAxis = e.touchpadAxis; Raise(TouchpadPressed, e); }
        public virtual void OnTouchpadReleased(ControllerInteractionEventArgs e) { touchpadPressed = false; Raise(TouchpadReleased, e); }
        public virtual void OnButtonTwoPressed(ControllerInteractionEventArgs e) { buttonTwoPressed = true; Raise(ButtonTwoPressed, e); }
        public virtual void OnButtonTwoReleased(ControllerInteractionEventArgs e) { buttonTwoPressed = false; Raise(ButtonTwoReleased, e); }

        private void Raise(ControllerInteractionEventHandler handler, ControllerInteractionEventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public virtual Vector2 GetTouchpadAxis()
        {
            return m_TouchpadAxis;
        }

        public virtual void SubscribeToButtonAliasEvent(ButtonAlias givenButton, bool startEvent, ControllerInteractionEventHandler callbackMethod)
        {
            ButtonAliasEventSubscription(true, givenButton, startEvent, callbackMethod);
        }

        public virtual void UnsubscribeToButtonAliasEvent(ButtonAlias givenButton, bool startEvent, ControllerInteractionEventHandler callbackMethod)
        {
            ButtonAliasEventSubscription(false, givenButton, startEvent, callbackMethod);
        }

        protected virtual void ButtonAliasEventSubscription(bool subscribe, ButtonAlias givenButton, bool startEvent, ControllerInteractionEventHandler callbackMethod)
        {
            switch (givenButton)
            {
                case ButtonAlias.TriggerPress:
                    if (startEvent) { if (subscribe) TriggerPressed += callbackMethod; else TriggerPressed -= callbackMethod; }
                    else { if (subscribe) TriggerReleased += callbackMethod; else TriggerReleased -= callbackMethod; }
                    break;
                case ButtonAlias.TriggerClick:
                    if (startEvent) { if (subscribe) TriggerClicked += callbackMethod; else TriggerClicked -= callbackMethod; }
                    else { if (subscribe) TriggerUnclicked += callbackMethod; else TriggerUnclicked -= callbackMethod; }
                    break;
                case ButtonAlias.GripPress:
                    if (startEvent) { if (subscribe) GripPressed += callbackMethod; else GripPressed -= callbackMethod; }
                    else { if (subscribe) GripReleased += callbackMethod; else GripReleased -= callbackMethod; }
                    break;
                case ButtonAlias.TouchpadTouch:
                    if (startEvent) { if (subscribe) TouchpadTouchStart += callbackMethod; else TouchpadTouchStart -= callbackMethod; }
                    else { if (subscribe) TouchpadTouchEnd += callbackMethod; else TouchpadTouchEnd -= callbackMethod; }
                    break;
                case ButtonAlias.TouchpadPress:
                    if (startEvent) { if (subscribe) TouchpadPressed += callbackMethod; else TouchpadPressed -= callbackMethod; }
                    else { if (subscribe) TouchpadReleased += callbackMethod; else TouchpadReleased -= callbackMethod; }
                    break;
                case ButtonAlias.ButtonOnePress:
                    if (startEvent) { if (subscribe) ButtonOnePressed += callbackMethod; else ButtonOnePressed -= callbackMethod; }
                    else { if (subscribe) ButtonOneReleased += callbackMethod; else ButtonOneReleased -= callbackMethod; }
                    break;
                case ButtonAlias.ButtonTwoPress:
                    if (startEvent) { if (subscribe) ButtonTwoPressed += callbackMethod; else ButtonTwoPressed -= callbackMethod; }
                    else { if (subscribe) ButtonTwoReleased += callbackMethod; else ButtonTwoReleased -= callbackMethod; }
                    break;
                case ButtonAlias.StartMenuPress:
                    if (startEvent) { if (subscribe) StartMenuPressed += callbackMethod; else StartMenuPressed -= callbackMethod; }
                    else { if (subscribe) StartMenuReleased += callbackMethod; else StartMenuReleased -= callbackMethod; }
                    break;
            }
        }
    }
}
