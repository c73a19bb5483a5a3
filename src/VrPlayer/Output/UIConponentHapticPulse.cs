/*
 * Gives a full-strength haptic pulse when the controller's UI pointer moves onto a new UI element
 * or its pointer enters a destination marker. Awake caches whichever of the two pointer components
 * sit on the same object. OnEnable and OnDisable attach and detach handlers only for the
 * components that are present. lastHover remembers the last object pulsed for, so staying on one
 * UI element does not pulse again.
 */
using UnityEngine;
using VRTK;

namespace VrPlayer.Output
{
    public class UIConponentHapticPulse : MonoBehaviour
    {
        private UnityEngine.GameObject lastHover;
        private VRTK.VRTK_UIPointer m_UIPointer;
        private VRTK.VRTK_Pointer m_Pointer;

        private void Awake()
        {
            m_UIPointer = GetComponent<VRTK.VRTK_UIPointer>();
            m_Pointer = GetComponent<VRTK.VRTK_Pointer>();
        }

        private void OnEnable()
        {
            if (m_UIPointer)
            {
                m_UIPointer.UIPointerElementEnter += OnUIPointerElementEnter;
            }
            if (m_Pointer)
            {
                m_Pointer.DestinationMarkerEnter += OnDestinationMarkerEnter;
            }
        }

        private void OnDisable()
        {
            if (m_UIPointer)
            {
                m_UIPointer.UIPointerElementEnter -= OnUIPointerElementEnter;
            }
            if (m_Pointer)
            {
                m_Pointer.DestinationMarkerEnter -= OnDestinationMarkerEnter;
            }
        }

        private void OnUIPointerElementEnter(object sender, VRTK.UIPointerEventArgs e)
        {
            if (e.isActive && e.currentTarget != null && e.currentTarget != lastHover)
            {
                // The draggable canvas panel is neither pulsed nor recorded, so moving from it
                // back to the previously hovered element gives no second pulse.
                if (!e.currentTarget.name.Equals("VRTK_UICANVAS_DRAGGABLE_PANEL"))
                {
                    VRTK_ControllerHaptics.TriggerHapticPulse(e.controllerReference, 1.0f);
                    lastHover = e.currentTarget;
                }
            }
        }

        private void OnDestinationMarkerEnter(object sender, VRTK.DestinationMarkerEventArgs e)
        {
            // Marker entries pulse every time, but they still record the target, so a UI enter on
            // that same object afterwards does not pulse again.
            VRTK_ControllerHaptics.TriggerHapticPulse(e.controllerReference, 1.0f);
            lastHover = e.target.gameObject;
        }
    }
}
