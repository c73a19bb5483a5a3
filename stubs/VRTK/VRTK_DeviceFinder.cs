// Stand-in for VRTK: VRTK_DeviceFinder, VRTK_ControllerReference, VRTK_ControllerHaptics, VRTK_SDK_Bridge and SDK_BaseController.
//
// Devices are GameObjects found BY NAME anywhere below the VRTK_SDKManager object (inactive ones included):
//   "Headset"          the headset (camera) pose; on the player it also carries the headset's
//                      VRTK_ControllerEvents / VRTK_Pointer / VRTK_UIPointer (PointerController and
//                      BrowserPanel compare pointer names with "Headset").
//   "LeftController"   the left hand: pose and script alias in one object (VRTK_ControllerEvents,
//                      VRTK_Pointer, VRTK_UIPointer...; BrowserPanel, TestUiEvent and
//                      ControllerTransformAdjust use this name).
//   "RightController"  the right hand, likewise.
// The actual controller and its script alias are the same object, so GetControllerLeftHand(true)
// and GetControllerLeftHand(false) give the same GameObject. "[LeftController]" / "[RightController]"
// (DeviceInput.cs) are the name prefixes of the objects a pointer renderer makes for the alias
// "LeftController" / "RightController" (see VRTK_StraightPointerRenderer). Devices.MainCamera
// resolves to the headset. Controller indices: Headset 0, LeftController 1, RightController 2.
namespace VRTK
{
    using UnityEngine;

    public abstract class SDK_BaseController
    {
        public enum ControllerHand
        {
            None,
            Left,
            Right
        }

        public enum ButtonTypes
        {
            ButtonOne,
            ButtonTwo,
            Grip,
            StartMenu,
            Trigger,
            Touchpad
        }

        public enum ButtonPressTypes
        {
            Press,
            Touch = 3
        }
    }

    public static class VRTK_DeviceFinder
    {
        public enum Devices
        {
            Headset,
            LeftController,
            RightController,
            MainCamera
        }

        public const string HeadsetName = "Headset";
        public const string LeftControllerName = "LeftController";
        public const string RightControllerName = "RightController";
        private static readonly string[] s_Names = { HeadsetName, LeftControllerName, RightControllerName };

        public static Transform HeadsetTransform()
        {
            GameObject headset = Find(HeadsetName);
            return headset != null ? headset.transform : null;
        }

        public static Transform DeviceTransform(Devices device)
        {
            switch (device)
            {
                case Devices.LeftController:
                    GameObject left = GetControllerLeftHand();
                    return left != null ? left.transform : null;
                case Devices.RightController:
                    GameObject right = GetControllerRightHand();
                    return right != null ? right.transform : null;
                default:
                    return HeadsetTransform();
            }
        }

        public static GameObject GetControllerLeftHand(bool getActual = false)
        {
            return Find(LeftControllerName);
        }

        public static GameObject GetControllerRightHand(bool getActual = false)
        {
            return Find(RightControllerName);
        }

        /// <summary>
        /// The index of the device that the object is, or lies under; uint.MaxValue for none.
        /// </summary>
        public static uint GetControllerIndex(GameObject controller)
        {
            for (Transform t = controller != null ? controller.transform : null; t != null; t = t.parent)
            {
                int index = System.Array.IndexOf(s_Names, t.name);
                if (index >= 0 && Find(t.name) == t.gameObject)
                {
                    return (uint)index;
                }
            }
            return uint.MaxValue;
        }

        public static GameObject GetControllerByIndex(uint index, bool getActual)
        {
            return index < s_Names.Length ? Find(s_Names[index]) : null;
        }

        private static GameObject Find(string name)
        {
            VRTK_SDKManager manager = VRTK_SDKManager.instance;
            if (manager == null)
            {
                return null;
            }
            Transform found = FindBelow(manager.transform, name);
            return found != null ? found.gameObject : null;
        }

        private static Transform FindBelow(Transform root, string name)
        {
            for (int i = 0; i < root.childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindBelow(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class VRTK_ControllerReference
    {
        public readonly uint index;
        public readonly GameObject scriptAlias;

        private VRTK_ControllerReference(uint index, GameObject device)
        {
            this.index = index;
            scriptAlias = device;
        }

        public static VRTK_ControllerReference GetControllerReference(uint controllerIndex)
        {
            GameObject device = VRTK_DeviceFinder.GetControllerByIndex(controllerIndex, false);
            return device != null ? new VRTK_ControllerReference(controllerIndex, device) : null;
        }

        public static VRTK_ControllerReference GetControllerReference(GameObject controllerObject)
        {
            return GetControllerReference(VRTK_DeviceFinder.GetControllerIndex(controllerObject));
        }

        public static VRTK_ControllerReference GetControllerReference(SDK_BaseController.ControllerHand controllerHand)
        {
            switch (controllerHand)
            {
                case SDK_BaseController.ControllerHand.Left:
                    return GetControllerReference(VRTK_DeviceFinder.GetControllerLeftHand());
                case SDK_BaseController.ControllerHand.Right:
                    return GetControllerReference(VRTK_DeviceFinder.GetControllerRightHand());
                default:
                    return null;
            }
        }

        public static bool IsValid(VRTK_ControllerReference controllerReference)
        {
            return controllerReference != null && controllerReference.scriptAlias != null;
        }

        public override string ToString()
        {
            return "ControllerReference(" + index + ")";
        }
    }

    /// <summary>
    /// Records the last pulse sent to a valid controller, for the tests.
    /// </summary>
    public static class VRTK_ControllerHaptics
    {
        public static VRTK_ControllerReference lastReference;
        public static int pulseCount;

        public static void TriggerHapticPulse(VRTK_ControllerReference controllerReference, float strength)
        {
            if (VRTK_ControllerReference.IsValid(controllerReference))
            {
                lastReference = controllerReference;
                pulseCount++;
            }
        }
    }

    public static class VRTK_SDK_Bridge
    {
        /// <summary>
        /// Reads the held state from the controller's VRTK_ControllerEvents; the edge types
        /// (PressDown, PressUp, TouchDown, TouchUp) are not tracked and give false.
        /// </summary>
        public static bool GetControllerButtonState(SDK_BaseController.ButtonTypes buttonType, SDK_BaseController.ButtonPressTypes pressType, VRTK_ControllerReference controllerReference)
        {
            if (!VRTK_ControllerReference.IsValid(controllerReference))
            {
                return false;
            }
            VRTK_ControllerEvents events = controllerReference.scriptAlias.GetComponent<VRTK_ControllerEvents>();
            if (events == null)
            {
                return false;
            }
            bool press = pressType == SDK_BaseController.ButtonPressTypes.Press;
            bool touch = pressType == SDK_BaseController.ButtonPressTypes.Touch;
            switch (buttonType)
            {
                case SDK_BaseController.ButtonTypes.Trigger: return (press || touch) && events.triggerPressed;
                case SDK_BaseController.ButtonTypes.Touchpad: return press ? events.touchpadPressed : touch && events.touchpadTouched;
                case SDK_BaseController.ButtonTypes.ButtonTwo: return press && events.buttonTwoPressed;
                default: return false;
            }
        }
    }
}
