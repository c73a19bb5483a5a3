/*
 * Waits until the SDK manager reports a finished setup and a valid platform device. It then moves
 * one controller's radial menu, its panel, progress and volume elements, and its trigger tooltip
 * into the local positions and rotations tuned for that device. Every offset table holds six
 * entries, read through one index built from the device kind and the hand. All tables must keep
 * the same order: three device kinds, each with a left entry and then a right entry. The work
 * starts from OnEnable as a coroutine and is stopped by OnDisable, so re-enabling the object waits
 * again and reapplies the layout.
 */
using System.Collections;
using UnityEngine;
using VrPlayer.SDK;

namespace VrPlayer.UGUI
{
    public class ControllerTransformAdjust : MonoBehaviour
    {
        /// <summary>
        /// Child paths looked up with Transform.Find relative to this object; Find returns null for
        /// a path that is absent, and the assignment that follows it then throws.
        /// </summary>
        const string radialMenu = "RadialMenu";
        const string radialMenuUI = "RadialMenu/RadialMenuUI";
        const string panel = "RadialMenu/RadialMenuUI/Panel";
        const string left = "LeftController";
        const string right = "RightController";
        const string trigger = "ControllerTooltips/TriggerTooltip/TooltipCanvas";
        const string startLine = "ControllerTooltips/TriggerTooltip/LineStart";
        const string menu = "ControllerTooltips/TriggerTooltip/TooltipCanvas/Menu";
        const string progress = "RadialMenu/RadialMenuUI/Progress";
        const string volume = "RadialMenu/RadialMenuUI/Volume";

        /// <summary>
        /// Chooses the left or right entry of every table; its integer value (LEFT 0, RIGHT 1) is
        /// added to the device offset.
        /// </summary>
        public TouchHand hand;

        /// <summary>
        /// Local positions of the RadialMenu root in the controller's local space, in pairs per
        /// device as the comments mark, the second of each pair being the right hand.
        /// </summary>
        Vector3[] oculusSdkRadiaMenuPos = {
            new Vector3 (-0.0091f, 0.0132f, 0.0049f),// left oculus
            new Vector3 (0.0113f, 0.0131f, 0.0047f),
            new Vector3 (-0.0016f, -0.0033f, -0.0446f),// left steamvr
            new Vector3 (0.0022f, -0.0033f, -0.0446f),
            new Vector3 (0.0050f, 0.0094f, -0.0243f),// left gearvr
            new Vector3 (0.0050f, 0.0094f, -0.0243f)
        };
        Vector3[] oculusSdkRadiaMenuRot = {
            new Vector3 (84.733f, -44.448f, -44.175f),// left oculus
            new Vector3 (86.427f, 46.973f, 46.896f),
            new Vector3 (131.758f, 0f, 0f),// left steamvr
            new Vector3 (131.758f, 0f, 0f),
            new Vector3 (90f, 0, 00f),// left gearvr
            new Vector3 (90f, 0, 00f)
        };

        /// <summary>
        /// Offsets for the tooltip menu, which is a RectTransform, so these values are in canvas
        /// units and are far larger than the controller-space offsets above.
        /// </summary>
        Vector3[] oculusSdkMenuPos = {
            new Vector3 (40.7f, -36.1f, +3f),// left oculus
            new Vector3 (-44.9f, -36.62f, +2.72f),
            new Vector3 (39.30001f, -34.4f, +6.999988f),// left steamvr 
            new Vector3 (1.71995f, -33.03001f, +6f), 
            new Vector3 (22.52f, -92.81f, -0.1f),// left gearvr
            new Vector3 (-43f, -94.2f, +0.57f) 
        };
        Vector3[] oculusSdkMenuRot = {
            new Vector3 (0.0f, 0f, 0f),// left oculus
            new Vector3 (0f, 0f, 0f),
            new Vector3 (-7.421f, -5.458f, +2.293f),// left steamvr
            new Vector3 (-5.936f, -3.926f, +2.263f),
            new Vector3(-23f, -5.458f, +2.293f),// left gearvr
            new Vector3(-23f, -3.926f, +2.263f) 
        };

        Vector3[] oculusSdkPanelPos = {
            new Vector3 (0f, -6f, 32.7f),// left oculus
            new Vector3 (0f, -6f, 32.7f),
            new Vector3 (0f, 0f, 0f),// left steamvr
            new Vector3 (0f, 0f, 0f),
            new Vector3 (-24.82f, -3.926f, +2.263f),// left gearvr
            new Vector3 (-24.82f, -3.926f, +2.263f) 
        };
        /// <summary>
        /// Every entry is the same turn of -90 degrees about z, so the panel's rotation does not
        /// vary with device or hand.
        /// </summary>
        Vector3[] oculusSdkPanelRot = {
            new Vector3 (0f, 0f, -90f),// left oculus
            new Vector3 (0f, 0f, -90f),
            new Vector3 (0f, 0f, -90f),// left steamvr
            new Vector3 (0f, 0f, -90f),
             new Vector3(0f, 0f, -90f),// left gearvr
            new Vector3(0f, 0f, -90f)
        };

        Vector3[] oculusSdkTriggerCanvasPos = {
            new Vector3 (0.0700f, 0.0908f, -0.0263f),// left oculus
            new Vector3 (0.1361f, 0.0908f, -0.0263f),
            new Vector3 (0.0784f, 0.0323f,  0.0073f),// left steamvr
            new Vector3 (0.0784f, 0.0323f,  0.0073f),
            new Vector3 (0.0700f, 0.0908f, -0.0263f),// left gearvr
            new Vector3 (0.1361f, 0.0908f, -0.0263f)
        };
        Vector3[] oculusSdkTriggerCanvasRot = {
            new Vector3 (-4.9f, 0.126f, 0f),// left oculus
            new Vector3 (-4.9f, 0.126f, 0f),
            new Vector3 (45.024f, 0.126f, 0f),// left steamvr
            new Vector3 (45.024f, 0.126f, 0f),
            new Vector3 (-4.9f, 0.126f, 0f),// left gearvr
            new Vector3 (-4.9f, 0.126f, 0f)
        };

        /// <summary>
        /// Only a position table exists for LineStart; its rotation is left as authored.
        /// </summary>
        Vector3[] oculusSdkStartLinePos = {
            new Vector3 (0.0781f, 0.0908f, -0.0286f),// left oculus
            new Vector3 (0.1272f, 0.0908f, -0.0286f),
            new Vector3 (0.06866f, 0.03349f,  0.00739f),// left steamvr
            new Vector3 (0.06866f, 0.03349f, 0.00739f),
            new Vector3 (0.0781f, 0.0908f, -0.0286f),// left gearvr
            new Vector3 (0.1272f, 0.0908f, -0.0286f)
        };

        Vector3[] oculusSdkProgressPos = {
            new Vector3 (38.5f,  102.4f, +33.4f),// left oculus
            new Vector3 (-57.7f,  102.4f, +37.4f),
            new Vector3 (38.7f, +111.2f,  0.0f),// left steamvr
            new Vector3 (-37.9f,  100.0f, 0.0f),
            new Vector3 (38.7f, +111.2f,  0.0f),// left gearvr
            new Vector3 (-37.9f,  100.0f, 0.0f)
        };
        Vector3[] oculusSdkProgressRot = {
            new Vector3 (0f, 0f, 0f),// left oculus
            new Vector3 (0f, 0f, 0f),
            new Vector3 (0f, 0f, 0f),// left steamvr
            new Vector3 (0f, 0f, 0f),
             new Vector3(0f, 0f, 0f),// left gearvr
            new Vector3(0f, 0f, 0f)
        };

        Vector3[] oculusSdkVolumePos = {
            new Vector3 (-94.4f, -6f, +18.6f),// left oculus
            new Vector3 (80.5f, -23.9f, +20.3f),
            new Vector3 (-89.9f, -6f, -31.5f),// left steamvr
            new Vector3 (89.8f, 3.2f, -29.2f),
             new Vector3(99.5f, 2.9f, 0f),// left gearvr
            new Vector3(99.5f, 2.9f, 0f)
        };
        Vector3[] oculusSdkVolumeRot = {
            new Vector3 (0f, 0f, 0f),// left oculus
            new Vector3 (0f, 0f, 0f),
            new Vector3 (0f, 0f, 0f),// left steamvr
            new Vector3 (0f, 0f, 0f),
            new Vector3 (0f, 0f, 0f),// left gearvr
            new Vector3 (0f, 0f, 0f)
        };

        public enum TouchHand { LEFT,RIGHT }
        /// <summary>
        /// Order matters: the integer value times two selects the pair in every table, so a new
        /// kind needs two entries added to each array at its position.
        /// </summary>
        enum SdkType { OculusRift, OpenvrRift, OculusGear }

        void OnEnable()
        {
            // Started by name; StopAllCoroutines in OnDisable ends it if the object is disabled
            // while it is still waiting.
            StartCoroutine("WaitForDeviceSetup");
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        void AdjustTouchMenu(SdkType sdk,TouchHand hand)
        {
            // Worked index: OculusGear is 2 and RIGHT is 1, so idx is 2 * 2 + 1 = 5, the last
            // entry of each table; OculusRift with LEFT gives 0.
            int idx = (int)sdk * 2 + (int)hand;

            Transform part = null;

            // adjust RadialMenu  position
            part = base.transform.Find(radialMenu);
            part.localPosition = oculusSdkRadiaMenuPos[idx];
            part.localEulerAngles = oculusSdkRadiaMenuRot[idx];

            // adjust Panel transform
            part = base.transform.Find(panel);
            part.localPosition = oculusSdkPanelPos[idx];
            part.localEulerAngles = oculusSdkPanelRot[idx];

            // adjust Progress transform
            part = base.transform.Find(progress);
            part.localPosition = oculusSdkProgressPos[idx];
            part.localEulerAngles = oculusSdkProgressRot[idx];

            // adjust Volume transform
            part = base.transform.Find(volume);
            part.localPosition = oculusSdkVolumePos[idx];
            part.localEulerAngles = oculusSdkVolumeRot[idx];

            // adjust TooltipCanvas position
            part = base.transform.Find(trigger);
            part.localPosition = oculusSdkTriggerCanvasPos[idx];
            part.localEulerAngles = oculusSdkTriggerCanvasRot[idx];

            // adjust TooltipCanvas/Menu transform
            part = base.transform.Find(menu);
            // The cast assumes Menu carries a RectTransform; its size is then fixed at 60 by 60
            // for every device and hand.
            part.localPosition = oculusSdkMenuPos[idx];
            part.localEulerAngles = oculusSdkMenuRot[idx];
            (part as RectTransform).sizeDelta = new Vector2(60, 60);

            // adjust LineStart transform
            part = base.transform.Find(startLine);
            part.localPosition = oculusSdkStartLinePos[idx];

            // adjust RadialMenu
            RectTransform rectMenu = base.transform.Find(radialMenuUI) as RectTransform;
            // The RadialMenuUI size is fixed at 130 by 130, the same for every device.
            rectMenu.sizeDelta = new Vector2(130, 130);
        }

        IEnumerator WaitForDeviceSetup()
        {
            // Polls once per frame until the manager exists, has finished setup and reports a
            // device; there is no timeout, so it keeps waiting as long as these stay unmet.
            while (SDK_Manager.instance == null ||
                !SDK_Manager.instance.hasSetup ||
                SDK_Manager.instance.platformDevice == PlatformDeviceType.INVALID)
            {
                yield return null;
            }

            PlatformDeviceType mode = SDK_Manager.instance.platformDevice;

            // Device kinds other than these three get no adjustment and keep the authored layout.
            if (mode == PlatformDeviceType.OCULUS_RIFT)
            {
                AdjustTouchMenu(SdkType.OculusRift, hand);
            }
            else if (mode == PlatformDeviceType.STEAM_OCULUS)
            {
                AdjustTouchMenu(SdkType.OpenvrRift, hand);
            }
            else if (mode == PlatformDeviceType.OCULUS_GEAR)
            {
                AdjustTouchMenu(SdkType.OculusGear, hand);
            }

            // Runs whether or not a device matched, so the panel is shown only once the device is
            // known; here transform is the component's own transform.
            transform.Find(panel).gameObject.SetActive(true);
        }
    }
}
