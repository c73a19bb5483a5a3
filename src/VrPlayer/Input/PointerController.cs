/*
 * Hands one shared pointer beam and UI pointer between several controllers so that only one
 * controller owns them at a time. In Awake each instance adds its VRTK pointer and UI pointer to
 * static lists, switched off. Activation then turns on its own pair and puts every other pair back
 * to hold-to-use; it runs when the activation button is released, or at Start for the object named
 * Headset. The owner is kept in m_Used, which the static methods read to test, show or hide the
 * beam from other code. On the headset only, a half-second timer hides the beam after a spell
 * without button use when auto-hide is on.
 */
namespace VrPlayer.Input {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using VRTK;
    public class PointerController : MonoBehaviour {
        #region Variables
        /// <summary>
        /// Shared by every instance, so Activation can switch all other controllers' pointers off
        /// in one pass.
        /// </summary>
        private static List<VRTK_Pointer> m_Pointers         = new List<VRTK_Pointer>();
        private static List<VRTK_UIPointer> m_UIPointers     = new List<VRTK_UIPointer>();
        private VRTK_ControllerEvents controllerEvent        = null;
        private VRTK_Pointer pointer                         = null;
        private VRTK_UIPointer uipointer                     = null;
        /// <summary>
        /// Seconds between HeadPointerMonitor ticks.
        /// </summary>
        private const float DELTA                            = 0.5f;
        /// <summary>
        /// Idle ticks allowed before auto-hide; since the test uses the value before the increment,
        /// the beam hides on the eighteenth idle tick, about nine seconds with DELTA at 0.5.
        /// </summary>
        private const int PerCount                           = 16;
        /// <summary>
        /// True from the activation button's press until its release, which stops the auto-hide
        /// count while the button is held.
        /// </summary>
        private bool touched                                 = false;
        /// <summary>
        /// Idle ticks counted by HeadPointerMonitor; reset on every activation and whenever
        /// auto-hide is toggled.
        /// </summary>
        private int    count                                 = 0;
        private bool   autoHide                              = false;
        /// <summary>
        /// Game object name that marks the headset instance, which activates itself at Start and is
        /// the only one that runs the auto-hide timer.
        /// </summary>
        private const string GameName                        = "Headset";
        /// <summary>
        /// The controller that last ran Activation; every static method acts on it.
        /// </summary>
        private static PointerController m_Used               = null;
        #endregion

        #region  Unity Inspector Parameters
        [Header("Activation Settings")]
        public VRTK_ControllerEvents.ButtonAlias activationButton = VRTK_ControllerEvents.ButtonAlias.TouchpadPress;
        #endregion
        private string controllerName = string.Empty;
        //-------------------------------------------------------------------------------------------------------------
        private void Awake() {
            pointer = GetComponent<VRTK_Pointer>();
            if (pointer) {
                VRTK_SharedMethods.AddListValue(m_Pointers, pointer, true);
                // The beam starts off; only Activation or ActivationPointerInner turns it on.
                pointer.enabled = false;
            }
            uipointer = GetComponent<VRTK_UIPointer>();
            if (uipointer) {
                VRTK_SharedMethods.AddListValue(m_UIPointers, uipointer, true);
                // Hold-to-use is the idle state for UI pointers; AlwaysOn marks the owner, which
                // is what IsActivation checks.
                uipointer.activationMode = VRTK_UIPointer.ActivationMethods.HoldButton;
            }
            controllerEvent = GetComponent<VRTK_ControllerEvents>();
            controllerName  = gameObject.name;
            Library.LogManager.Info(string.Format("{0} == {1} {2}", controllerName, GameName, (controllerName == GameName)));
        }
        //-------------------------------------------------------------------------------------------------------------
        private void Start() {
            // Start runs after Awake for objects loaded together, so the headset sees the pointers
            // registered before it claims the beam.
            if (controllerName.Equals(GameName)) {
                Activation();
            }
        }
        //-------------------------------------------------------------------------------------------------------------
        private void OnDestroy() {
            // Drops only this controller's entries; the others stay in the shared lists.
            m_Pointers.Remove(pointer);
            m_UIPointers.Remove(uipointer);
        }
        //-------------------------------------------------------------------------------------------------------------        
        private void OnEnable() {
            // The release edge, so control changes hands when the button is let go.
            controllerEvent.SubscribeToButtonAliasEvent(activationButton, false, ActivationHandler);
            if (controllerName.Equals(GameName)) {
                // For the headset, the press edge marks the button as held.
                controllerEvent.SubscribeToButtonAliasEvent(activationButton, true, HoverHandler);
                InvokeRepeating("HeadPointerMonitor", 0.0f, DELTA);
            }
        }
        //-------------------------------------------------------------------------------------------------------------
        private void OnDisable() {
            controllerEvent.UnsubscribeToButtonAliasEvent(activationButton, false, ActivationHandler);
            if (controllerName.Equals(GameName)) {
                controllerEvent.UnsubscribeToButtonAliasEvent(activationButton, true, HoverHandler);
                if (IsInvoking("HeadPointerMonitor")) {
                    CancelInvoke("HeadPointerMonitor");
                }
            }
        }
        //-------------------------------------------------------------------------------------------------------------
        private void HoverHandler(object sender, ControllerInteractionEventArgs e) {
            touched = true;
        }
        //-------------------------------------------------------------------------------------------------------------
        private void HeadPointerMonitor() {
            // Counts only while auto-hide is on, the button is not held and a beam is showing, and
            // then hides whichever controller is m_Used.
            if (autoHide && !touched && IsActivation()) {
                if (count++ > PerCount) {
                    DeactivationPointerInner();
                    count = 0;
                }
            }
        }
        //-------------------------------------------------------------------------------------------------------------
        private void ActivationHandler(object sender, ControllerInteractionEventArgs e) {    
            // Releasing the button restarts the idle countdown from zero.
            touched = false;
            count   = 0;
            Activation();
        }
        //-------------------------------------------------------------------------------------------------------------
        private void Activation() {
            m_Used = this;
            // Skips the sweep when this controller already has its beam on and its UI pointer set
            // to AlwaysOn.
            if (!pointer.enabled || uipointer.activationMode != VRTK_UIPointer.ActivationMethods.AlwaysOn) {
                m_Pointers.ForEach((VRTK_Pointer target) => {
                    // Exactly one pointer in the shared list ends up enabled: this one.
                    target.enabled = (target == pointer ? true : false);
                });
                m_UIPointers.ForEach((VRTK_UIPointer target) => {
                    if (target == uipointer) {
                        if (target.activationMode != VRTK_UIPointer.ActivationMethods.AlwaysOn) {
                            target.activationMode = VRTK_UIPointer.ActivationMethods.AlwaysOn;
                        }
                    }
                    else {
                        target.activationMode = VRTK_UIPointer.ActivationMethods.HoldButton;
                    }
                });
            }
        }
        //-------------------------------------------------------------------------------------
        public static bool IsActivation(string hand) {
            // True when any registered pointer whose game object has the given name is active and
            // enabled.
            return m_Pointers.Exists((VRTK_Pointer item) => {
                return item.isActiveAndEnabled && item.name.Equals(hand);
            });            
        }
        //-------------------------------------------------------------------------------------
        public static bool IsActivation() {
            // Applies to m_Used the same two tests that Activation uses to mark ownership.
            return ((m_Used != null) && m_Used.pointer.enabled && m_Used.uipointer.activationMode == VRTK_UIPointer.ActivationMethods.AlwaysOn);
        }
        //-------------------------------------------------------------------------------------
        public static void ActivationPointer() {
            // Expects a controller to have been activated, so that m_Used is set; when the headset
            // owns the beam with auto-hide on, nothing changes, and showing the beam stays tied to
            // the activation button.
            if (!m_Used.name.Equals(GameName) || !m_Used.autoHide) {
                ActivationPointerInner();
            }
        }
        //-------------------------------------------------------------------------------------
        private static void ActivationPointerInner() {
            if (m_Used != null) {
                m_Used.pointer.enabled = true;
                if (m_Used.uipointer.activationMode != VRTK_UIPointer.ActivationMethods.AlwaysOn) {
                    m_Used.uipointer.activationMode = VRTK_UIPointer.ActivationMethods.AlwaysOn;
                }
            }
        }
        //-------------------------------------------------------------------------------------
        public static void EnableHeadPointerAutoHide(bool enable) {
            // Resetting count on a change makes the idle countdown start afresh.
            if (m_Used.autoHide != enable) {
                m_Used.autoHide = enable;
                m_Used.count    = 0;
            }
        }
        //-------------------------------------------------------------------------------------
        public static void DeactivationPointer() {
            // Same guard as ActivationPointer: an auto-hiding headset beam is hidden only by its
            // own timer.
            if (!m_Used.name.Equals(GameName) || !m_Used.autoHide) {
                DeactivationPointerInner();
            }
        }       
        //-------------------------------------------------------------------------------------
        private static void DeactivationPointerInner() {
            if (m_Used != null) {
                m_Used.pointer.enabled = false;
                // Back to hold-to-use, so IsActivation now reports false.
                if (m_Used.uipointer.activationMode != VRTK_UIPointer.ActivationMethods.HoldButton) {
                    m_Used.uipointer.activationMode = VRTK_UIPointer.ActivationMethods.HoldButton;
                }
            }
        }
    }
}
