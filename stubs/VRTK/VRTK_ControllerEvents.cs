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
            TouchpadTouch,
            TouchpadPress,
            ButtonTwoPress
        }

        public bool triggerPressed;
        public bool touchpadTouched;
        public bool touchpadPressed;
        public bool buttonTwoPressed;

        private Vector2 m_TouchpadAxis = Vector2.zero;

        public event ControllerInteractionEventHandler TriggerPressed;
        public event ControllerInteractionEventHandler TriggerReleased;
        public event ControllerInteractionEventHandler TouchpadTouchStart;
        public event ControllerInteractionEventHandler TouchpadTouchEnd;
        public event ControllerInteractionEventHandler TouchpadPressed;
        public event ControllerInteractionEventHandler TouchpadReleased;
        public event ControllerInteractionEventHandler TouchpadAxisChanged;
        public event ControllerInteractionEventHandler ButtonTwoPressed;
        public event ControllerInteractionEventHandler ButtonTwoReleased;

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
                    Subscription(ref startEvent ? ref TriggerPressed : ref TriggerReleased, subscribe, callbackMethod);
                    break;
                case ButtonAlias.TouchpadTouch:
                    Subscription(ref startEvent ? ref TouchpadTouchStart : ref TouchpadTouchEnd, subscribe, callbackMethod);
                    break;
                case ButtonAlias.TouchpadPress:
                    Subscription(ref startEvent ? ref TouchpadPressed : ref TouchpadReleased, subscribe, callbackMethod);
                    break;
                case ButtonAlias.ButtonTwoPress:
                    Subscription(ref startEvent ? ref ButtonTwoPressed : ref ButtonTwoReleased, subscribe, callbackMethod);
                    break;
            }
        }

        private static void Subscription(ref ControllerInteractionEventHandler handler, bool subscribe, ControllerInteractionEventHandler callbackMethod)
        {
            if (subscribe)
            {
                handler += callbackMethod;
            }
            else
            {
                handler -= callbackMethod;
            }
        }
    }
}
