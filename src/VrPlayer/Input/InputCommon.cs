/*
 * Adds or removes callbacks on PointerRaycasterListener events for the left controller, right
 * controller or headset, mapping each InputType to one listener event. GetControllerListener finds
 * the listener through VRTK_DeviceFinder: on the controller transform itself for hands, or
 * anywhere under the headset for the headset. RegisterControllerrEvent performs the add or remove.
 * The Register and UnRegister pairs for one hand, both hands, the headset and each input kind all
 * call it with register set to true or false. Removal only takes effect when the same delegate and
 * InputType are passed as at registration.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VRTK;

namespace VrPlayer.Input
{
    public class InputCommon
    {
        /// <summary>
        /// get controller listener
        /// </summary>
        static PointerRaycasterListener GetControllerListener(ControllerDevice device)
        {
            // Returns null when the device transform is not found or has no listener; the caller
            // handles that case.
            Transform handTransform = null;
            PointerRaycasterListener controllerListener = null;
            switch (device)
            {
                case ControllerDevice.LeftController:
                    handTransform = VRTK_DeviceFinder.DeviceTransform(VRTK_DeviceFinder.Devices.LeftController);
                    // Unity objects convert to false when null or destroyed, so a missing device
                    // skips the lookup.
                    if (handTransform)
                        controllerListener = handTransform.GetComponent<PointerRaycasterListener>();
                    break;

                case ControllerDevice.RightController:
                    handTransform = VRTK_DeviceFinder.DeviceTransform(VRTK_DeviceFinder.Devices.RightController);
                    if (handTransform)
                        controllerListener = handTransform.GetComponent<PointerRaycasterListener>();
                    break;

                case ControllerDevice.HeadsetController:
                    handTransform = VRTK_DeviceFinder.DeviceTransform(VRTK_DeviceFinder.Devices.Headset);
                    // Passing true includes inactive children, so a listener on a disabled child
                    // of the headset is still found.
                    if (handTransform)
                        controllerListener = handTransform.GetComponentInChildren<PointerRaycasterListener>(true);
                    break;

                // Each of the three lookups overwrites the previous result. The returned value
                // comes from the last of left, right and headset whose transform exists, even when
                // that lookup found no listener.
                case ControllerDevice.All:
                    handTransform = VRTK_DeviceFinder.DeviceTransform(VRTK_DeviceFinder.Devices.LeftController);
                    if (handTransform)
                        controllerListener = handTransform.GetComponent<PointerRaycasterListener>();
                    handTransform = VRTK_DeviceFinder.DeviceTransform(VRTK_DeviceFinder.Devices.RightController);
                    if (handTransform)
                        controllerListener = handTransform.GetComponent<PointerRaycasterListener>();
                    handTransform = VRTK_DeviceFinder.DeviceTransform(VRTK_DeviceFinder.Devices.Headset);
                    if (handTransform)
                        controllerListener = handTransform.GetComponentInChildren<PointerRaycasterListener>(true);
                    break;
            }
            return controllerListener;
        }

        /// <summary>
        /// register input key event to device left hand / right hand
        /// </summary>
        /// <param name="hand">controller event listener</param>
        /// <param name="key">input key</param>
        /// <param name="eventCb">event callback</param>
        /// <param name="register">register or remove</param>
        public static void RegisterControllerrEvent(ControllerDevice hand, InputType key, ControllerInteractionEventHandler eventCb, bool register)
        {
            PointerRaycasterListener controllerListener = GetControllerListener(hand);
            // A missing listener is only logged and nothing is registered, so registering before
            // the device and its listener exist has no effect and must be repeated later.
            if (controllerListener == null)
            {
                VrPlayer.Library.LogManager.Info("There isn't PointerRaycasterListener script, hand " + hand);
                return;
            }
            // Each InputType maps to exactly one listener event, and register chooses between +=
            // and -=. Removing a delegate that was never added leaves the event unchanged.
            switch (key)
            {
                // A click is the listener's confirm button press.
                case InputType.Input_Click:
                    if (register)
                        controllerListener.OnConfirmButtonPressed += eventCb;
                    else
                        controllerListener.OnConfirmButtonPressed -= eventCb;
                    break;
                // Short and long menu presses are separate events, so a callback registered for
                // one is not called for the other.
                case InputType.Input_ShortMenu:
                    if (register)
                        controllerListener.OnMenuButtonPressed += eventCb;
                    else
                        controllerListener.OnMenuButtonPressed -= eventCb;
                    break;
                case InputType.Input_LongMenu:
                    if (register)
                        controllerListener.OnMenuButtonLongPressed += eventCb;
                    else
                        controllerListener.OnMenuButtonLongPressed -= eventCb;
                    break;
                case InputType.Input_PadDrag:
                    if (register)
                        controllerListener.OnTouchPadDragged += eventCb;
                    else
                        controllerListener.OnTouchPadDragged -= eventCb;
                    break;
                case InputType.Input_TouchPressed:
                    if (register)
                        controllerListener.OnTouchPadPressed += eventCb;
                    else
                        controllerListener.OnTouchPadPressed -= eventCb;
                    break;
                case InputType.Input_TouchReleased:
                    if (register)
                        controllerListener.OnTouchPadReleased += eventCb;
                    else
                        controllerListener.OnTouchPadReleased -= eventCb;
                    break;
                // Any other InputType is ignored without a log.
                default:
                    break;
            }
        }

        /// <summary>
        /// The right and left hand wrappers look up only their own controller, so a missing hand
        /// affects only that call.
        /// </summary>
        public static void RegisterRightHandEvent(ControllerInteractionEventHandler eventCb, InputType type)
        {
            RegisterControllerrEvent(ControllerDevice.RightController, type, eventCb, true);
        }
        public static void UnRegisterRightHandEvent(ControllerInteractionEventHandler eventCb, InputType type)
        {
            RegisterControllerrEvent(ControllerDevice.RightController, type, eventCb, false);
        }

        public static void RegisterLeftHandEvent(ControllerInteractionEventHandler eventCb, InputType type)
        {
            RegisterControllerrEvent(ControllerDevice.LeftController, type, eventCb, true);
        }
        public static void UnRegisterLeftHandEvent(ControllerInteractionEventHandler eventCb, InputType type)
        {
            RegisterControllerrEvent(ControllerDevice.LeftController, type, eventCb, false);
        }

        /// <summary>
        /// Touchpad events here are taken from the listener found under the headset, not from a
        /// controller.
        /// </summary>
        public static void RegisterTouchpadEvent(ControllerInteractionEventHandler eventCb, InputType type)
        {
            RegisterControllerrEvent(ControllerDevice.HeadsetController, type, eventCb, true);
        }
        public static void UnRegisterTouchpadEvent(ControllerInteractionEventHandler eventCb, InputType type)
        {
            RegisterControllerrEvent(ControllerDevice.HeadsetController, type, eventCb, false);
        }

        /// <summary>
        /// Registers on the right hand, then the left. Calling this twice adds the callback twice
        /// to each event, so it then runs twice per press.
        /// </summary>
        public static void RegisterBothHandsEvent(ControllerInteractionEventHandler eventCb, InputType type)
        {
            RegisterRightHandEvent(eventCb, type);
            RegisterLeftHandEvent(eventCb, type);
        }
        public static void UnRegisterBothHandsEvent(ControllerInteractionEventHandler eventCb, InputType type)
        {
            UnRegisterRightHandEvent(eventCb, type);
            UnRegisterLeftHandEvent(eventCb, type);
        }

        /// <summary>
        /// Example: longPressed true registers Input_LongMenu on the right, left and headset
        /// listeners; the same flag must be passed to UnRegisterMenuEvent to remove it.
        /// </summary>
        public static void RegisterMenuEvent(ControllerInteractionEventHandler eventCb, bool longPressed)
        {
            InputType type = (longPressed ? InputType.Input_LongMenu : InputType.Input_ShortMenu);
            RegisterBothHandsEvent(eventCb, type);
            RegisterTouchpadEvent(eventCb, type);
        }
        public static void UnRegisterMenuEvent(ControllerInteractionEventHandler eventCb, bool longPressed)
        {
            InputType type = (longPressed ? InputType.Input_LongMenu : InputType.Input_ShortMenu);
            UnRegisterBothHandsEvent(eventCb, type);
            UnRegisterTouchpadEvent(eventCb, type);
        }

        /// <summary>
        /// The callback runs for a confirm press from either controller or the headset listener.
        /// </summary>
        public static void RegisterClickEvent(ControllerInteractionEventHandler eventCb)
        {
            RegisterBothHandsEvent(eventCb, InputType.Input_Click);
            RegisterTouchpadEvent(eventCb, InputType.Input_Click);
        }
        public static void UnRegisterClickEvent(ControllerInteractionEventHandler eventCb)
        {
            UnRegisterBothHandsEvent(eventCb, InputType.Input_Click);
            UnRegisterTouchpadEvent(eventCb, InputType.Input_Click);
        }

        /// <summary>
        /// Pad drag, touch pressed and touch released follow the same pattern on all three devices.
        /// </summary>
        public static void RegisterPadDragEvent(ControllerInteractionEventHandler eventCb)
        {
            RegisterBothHandsEvent(eventCb, InputType.Input_PadDrag);
            RegisterTouchpadEvent(eventCb, InputType.Input_PadDrag);
        }
        public static void UnRegisterPadDragEvent(ControllerInteractionEventHandler eventCb)
        {
            UnRegisterBothHandsEvent(eventCb, InputType.Input_PadDrag);
            UnRegisterTouchpadEvent(eventCb, InputType.Input_PadDrag);
        }


        public static void RegisterTouchPressedEvent(ControllerInteractionEventHandler eventCb)
        {
            RegisterBothHandsEvent(eventCb, InputType.Input_TouchPressed);
            RegisterTouchpadEvent(eventCb, InputType.Input_TouchPressed);
        }
        public static void UnRegisterTouchPressedEvent(ControllerInteractionEventHandler eventCb)
        {
            UnRegisterBothHandsEvent(eventCb, InputType.Input_TouchPressed);
            UnRegisterTouchpadEvent(eventCb, InputType.Input_TouchPressed);
        }

        public static void RegisterTouchReleasedEvent(ControllerInteractionEventHandler eventCb)
        {
            RegisterBothHandsEvent(eventCb, InputType.Input_TouchReleased);
            RegisterTouchpadEvent(eventCb, InputType.Input_TouchReleased);
        }
        public static void UnRegisterTouchReleasedEvent(ControllerInteractionEventHandler eventCb)
        {
            UnRegisterBothHandsEvent(eventCb, InputType.Input_TouchReleased);
            UnRegisterTouchpadEvent(eventCb, InputType.Input_TouchReleased);
        }
    }
}
