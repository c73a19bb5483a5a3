/*
 * Turns one controller's button events into interface events. The UI pointer's selection button
 * gives confirm press and release, a touchpad alias gives press, release and drag, and a menu
 * alias gives a short or long press. Handlers are subscribed in OnEnable and removed in OnDisable;
 * the same two methods also start and stop a 0.2-second timer that decides the menu press type.
 * The menu press handler only stores its sender and arguments, and the timer later raises the
 * short or long event from them. A drag is measured from the touchpad axis saved at press to the
 * axis at release on the same controller.
 */
namespace VrPlayer.Input {
    using System;
    using UnityEngine;
    using VRTK;
    [RequireComponent(typeof(VRTK_ControllerEvents))]
    [RequireComponent(typeof(VRTK_UIPointer))]
    public class PointerRaycasterListener : MonoBehaviour {
        #region Variables
        private VRTK_ControllerEvents controllerEvent        = null;
        private VRTK_UIPointer m_UIPointer                   = null;
        [SerializeField]
        private VRTK_ControllerEvents.ButtonAlias m_PlayPad  = VRTK_ControllerEvents.ButtonAlias.TouchpadPress;
        [SerializeField]
        private VRTK_ControllerEvents.ButtonAlias m_MenuBtn  = VRTK_ControllerEvents.ButtonAlias.ButtonTwoPress;
        private bool menuPressed                             = false;
        [SerializeField]
        private float elapsedTime                            = 2.0f;
        /// <summary>
        /// False from a menu press until its short or long event has been raised; while it is true
        /// the timer does nothing.
        /// </summary>
        private bool sendEvent                               = true;
        /// <summary>
        /// Seconds between ButtonMenuProcess ticks.
        /// </summary>
        private float interval                               = 0.2f;
        /// <summary>
        /// Timer ticks counted while the menu button is held.
        /// </summary>
        private float useTimes                               = 0.0f;
        /// <summary>
        /// Sender and arguments of the last menu press; the timer replays them because it has no
        /// event of its own.
        /// </summary>
        private object menuSender                            = null;
        private ControllerInteractionEventArgs menuArgs;
        /// <summary>
        /// Holds the press position for drag measurement and the controller it belongs to.
        /// </summary>
        private touchPadResult touchPadResults;
        #endregion
        #region 
        /// <summary>
        /// Raised only when the UI pointer is hovering over no element, so clicks on interface
        /// elements are not also taken as confirm.
        /// </summary>
        public ControllerInteractionEventHandler OnConfirmButtonPressed; 

        public ControllerInteractionEventHandler OnConfirmButtonReleased;

        public ControllerInteractionEventHandler OnMenuButtonPressed;

        /// <summary>
        /// Raised from the timer once the menu button has been held past elapsedTime; no short
        /// press follows its release.
        /// </summary>
        public ControllerInteractionEventHandler OnMenuButtonLongPressed;

        /// <summary>
        /// Its arguments carry the drag vector in touchpadAxis instead of the touch position.
        /// </summary>
        public ControllerInteractionEventHandler OnTouchPadDragged;

        public ControllerInteractionEventHandler OnTouchPadPressed;

        public ControllerInteractionEventHandler OnTouchPadReleased;        
        #endregion
        #region public function
        private void Awake() {
            controllerEvent = GetComponent<VRTK_ControllerEvents>();
            if (controllerEvent == null) {
                Library.LogManager.Error("PointerRaycasterListener is required to be attached to a Controller that has the VRTK_ControllerEvents script attached to it");
            }
            m_UIPointer = GetComponent<VRTK_UIPointer>();
            if (m_UIPointer == null) {
                Library.LogManager.Error("m_UIPointer equal null");
            }
        }
        //-------------------------------------------------------------------------------------
        private void OnEnable() {
            // True subscribes to the press edge and false to the release edge of each alias.
            controllerEvent.SubscribeToButtonAliasEvent(m_UIPointer.selectionButton, true, DoSelectionPressed);
            controllerEvent.SubscribeToButtonAliasEvent(m_UIPointer.selectionButton, false, DoSelectionReleased);
            controllerEvent.SubscribeToButtonAliasEvent(m_PlayPad, true, DoPlayTouchpadPressed);
            controllerEvent.SubscribeToButtonAliasEvent(m_PlayPad, false, DoPlayTouchpadReleased);
            controllerEvent.SubscribeToButtonAliasEvent(m_MenuBtn, true, DoButtonMenuPressed);
            controllerEvent.SubscribeToButtonAliasEvent(m_MenuBtn, false, DoButtonMenuReleased);
            // Records this object's own controller, so the drag handlers ignore events from any
            // other sender.
            touchPadResults.controller = controllerEvent;
            // Runs every interval seconds while the component is enabled; CancelInvoke in
            // OnDisable stops it.
            InvokeRepeating("ButtonMenuProcess", 0.0f, interval);
        }
        //-------------------------------------------------------------------------------------
        private void OnDisable() {
            controllerEvent.UnsubscribeToButtonAliasEvent(m_UIPointer.selectionButton, true, DoSelectionPressed);
            controllerEvent.UnsubscribeToButtonAliasEvent(m_UIPointer.selectionButton, false, DoSelectionReleased);
            controllerEvent.UnsubscribeToButtonAliasEvent(m_PlayPad, true, DoPlayTouchpadPressed);
            controllerEvent.UnsubscribeToButtonAliasEvent(m_PlayPad, false, DoPlayTouchpadReleased);
            controllerEvent.UnsubscribeToButtonAliasEvent(m_MenuBtn, true, DoButtonMenuPressed);
            controllerEvent.UnsubscribeToButtonAliasEvent(m_MenuBtn, false, DoButtonMenuReleased);
            CancelInvoke();
        }
        #endregion
        #region private function
        private void DebugLogger(string button, string action, ControllerInteractionEventArgs e) {
            Library.LogManager.Debug("Controller button " + button + " has been " + action
                        + " with a pressure of " + e.buttonPressure + " / trackpad axis at: " + e.touchpadAxis + " (" + e.touchpadAngle + " degrees)");
        }
        //-------------------------------------------------------------------------------------
        private void DoSelectionPressed(object sender, ControllerInteractionEventArgs e) {
            // The sound plays on every selection press, even when the confirm event is held back.
            Output.SoundEffectManager.Play();
            if ((m_UIPointer.hoveringElement == null) && (OnConfirmButtonPressed != null)) {
                OnConfirmButtonPressed(sender, e);
            }
        }
        //-------------------------------------------------------------------------------------
        private void DoSelectionReleased(object sender, ControllerInteractionEventArgs e) {
            if (OnConfirmButtonReleased != null) {
                OnConfirmButtonReleased(sender, e);
            }
        }
        //-------------------------------------------------------------------------------------
        private void DoPlayTouchpadPressed(object sender, ControllerInteractionEventArgs e) {
            if (OnTouchPadPressed != null) {
                // When the touchpad alias is also the selection button, DoSelectionPressed has
                // already played the sound for this press.
                if (m_PlayPad != m_UIPointer.selectionButton) {
                    Output.SoundEffectManager.Play();
                }
                OnTouchPadPressed(sender, e);
            }
            // The press position is saved whether or not anyone listens to OnTouchPadPressed.
            DoTouchpadMovePressed(sender, e);
        }
        //-------------------------------------------------------------------------------------
        private void DoPlayTouchpadReleased(object sender, ControllerInteractionEventArgs e) {
            if (OnTouchPadReleased != null) {
                OnTouchPadReleased(sender, e);
            }
            // Release subscribers run first and see the raw axis; the drag step afterwards
            // overwrites touchpadAxis.
            DoTouchpadMoveReleased(sender, e);
        }
        //-------------------------------------------------------------------------------------
        private void ButtonMenuProcess() {
            // Nothing is pending once the last press has been reported.
            if (!sendEvent) {
                if (menuPressed) {
                    useTimes++;
                    // With elapsedTime 2.0 and interval 0.2 the limit is about 10, so the long
                    // press fires on roughly the eleventh held tick, about two seconds after the
                    // press, depending on where the press fell within a tick.
                    if (!sendEvent && (useTimes > (elapsedTime / interval))) {
                        DebugLogger("MenuLongPressed", "pressed", menuArgs);
                        if (OnMenuButtonLongPressed != null) {
                            OnMenuButtonLongPressed(menuSender, menuArgs);
                        }
                        sendEvent = true;
                        useTimes = 0.0f;
                    }
                }
                else {
                    // The button was let go before the limit, so the short press is raised on the
                    // first tick after release, up to interval seconds late, with the arguments
                    // stored at press.
                    DebugLogger("MenuShortPressed", "pressed ", menuArgs);
                    if (OnMenuButtonPressed != null) {
                        OnMenuButtonPressed(menuSender, menuArgs);
                    }
                    sendEvent = true;
                    // Resetting the counter here lets the next press count from zero.
                    useTimes = 0.0f;
                }
            }
        }
        //-------------------------------------------------------------------------------------
        private void DoButtonMenuPressed(object sender, ControllerInteractionEventArgs e) {
            menuSender  = sender;
            menuArgs    = e;
            menuPressed = true;
            // Arms the timer; a second press before the first is reported overwrites the stored
            // sender and arguments.
            sendEvent   = false;
            Output.SoundEffectManager.Play();
        }
        //-------------------------------------------------------------------------------------
        private void DoButtonMenuReleased(object sender, ControllerInteractionEventArgs e) {
            // Only clears the flag; the timer sees it on its next tick and chooses between short
            // and long.
            menuPressed = false;
        }
        //-------------------------------------------------------------------------------------   
        private void DoTouchpadMovePressed(object sender, ControllerInteractionEventArgs e) {
            // The sender is cast directly, so it must be a VRTK_ControllerEvents.
            VRTK_ControllerEvents controller = (VRTK_ControllerEvents)sender;
            if (touchPadResults.controller == controller) {
                touchPadResults.pressedPos = e.touchpadAxis;
            }    
        }
        //-------------------------------------------------------------------------------------
        private void DoTouchpadMoveReleased(object sender, ControllerInteractionEventArgs e) {
            VRTK_ControllerEvents controller = (VRTK_ControllerEvents)sender;
            Vector2 drag = Vector2.zero;
            if (touchPadResults.controller == controller) {
                touchPadResults.releasePos = e.touchpadAxis;
                // Example: a press at (0.2, -0.5) and a release at (0.6, -0.5) give a drag of
                // (0.4, 0).
                drag = e.touchpadAxis - touchPadResults.pressedPos;
                // Exact comparison, so any nonzero change in the axis, however small, counts as a
                // drag; an unchanged axis raises nothing.
                if (!drag.Equals(Vector2.zero) && (OnTouchPadDragged != null)) {
                    // The handler gets the drag vector in place of the release position.
                    e.touchpadAxis = drag;
                    OnTouchPadDragged(controller, e);
                }
            }
        }
        //-------------------------------------------------------------------------------------
        struct touchPadResult {
            public VRTK_ControllerEvents controller;
            public Vector2 pressedPos;
            public Vector2 releasePos;
        }
        #endregion
    }
}
