using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// device input
/// </summary>
public static partial class DeviceInput
{
    private static List<GameObject> UiComponentsCollisions;

    private static string leftHand = "[LeftController]";
    private static string rightHand = "[RightController]";

	public enum Hand
	{
		Right,
		Left,
    }


    public static string DeviceInfo()
    {
        return "HTC Plugin interface";
    }

    /// <summary>
    /// get device status pose
    /// </summary>
    /// <param name="hand">left hand or right hand</param>
    /// <param name="outPose">pose tracker</param>
    public static bool GetStatusPose(Hand hand, out PoseTracker.Pose outPose)
    {
        return GetPose(hand, out outPose);
    }

    /// <summary>
    /// get device transform and status
    /// </summary>
    /// <param name="hand">left hand or right hand</param>
    /// <param name="handTransform">transform</param>
    /// <returns>true is ok , false is not</returns>
    public static bool GetStatusPose(Hand hand, out Transform handTransform)
    {
        if (hand == Hand.Right)
            handTransform = VRTK.VRTK_DeviceFinder.GetControllerRightHand(false).transform;
        else
            handTransform = VRTK.VRTK_DeviceFinder.GetControllerLeftHand(false).transform;

        if (handTransform.gameObject.activeInHierarchy)
            return true;

        return false;
    }

    /// <summary>
    /// controller haptic hint
    /// </summary>
    public static void ControllerHapticPulse(GameObject pointer)
    {
        VRTK.VRTK_ControllerReference controllerReference = null;
        if (pointer.name.StartsWith(leftHand))
        {
            controllerReference = VRTK.VRTK_ControllerReference.GetControllerReference(VRTK.SDK_BaseController.ControllerHand.Left);
            VRTK.VRTK_ControllerHaptics.TriggerHapticPulse(controllerReference, 1);
        }
        else if (pointer.name.StartsWith(rightHand))
        {
            controllerReference = VRTK.VRTK_ControllerReference.GetControllerReference(VRTK.SDK_BaseController.ControllerHand.Right);
            VRTK.VRTK_ControllerHaptics.TriggerHapticPulse(controllerReference, 1);
        }
    }

    /// <summary>
    /// save every ui component's gameobject in those compennt's parent transform
    /// </summary>
    /// <param name="trans">the ui component parent transform</param>
    public static void SetUiComponentsCollision(Transform trans)
    {
        List<GameObject> uiComponents;
        GetUiCompenontsObjects(trans, out uiComponents);

        if (UiComponentsCollisions == null)
            UiComponentsCollisions = new List<GameObject>(uiComponents);
        else
            UiComponentsCollisions.AddRange(uiComponents);
    }

    /// <summary>
    /// get ui component gameobject
    /// </summary>
    public static List<GameObject> GetUiComponentsCollision()
    {
        return UiComponentsCollisions;
    }

    /// <summary>
    /// get ui component gameobject
    /// </summary>
    public static void GetUiCompenontObjects<T>(Transform trans, out List<GameObject> targets) where T : Component
    {
        targets = new List<GameObject>();
        List<T> uiComponents = new List<T>();
        trans.GetComponentsInChildren<T>(true, uiComponents);
        foreach (T uiComponent in uiComponents)
            targets.Add(uiComponent.gameObject);
    }

    public static void GetUiCompenontsObjects(Transform trans, out List<GameObject> targets)
    {
        targets = new List<GameObject>();
        List<GameObject> uiTargets;

        GetUiCompenontObjects<UnityEngine.UI.Button>(trans, out uiTargets);
        targets.AddRange(uiTargets);

        GetUiCompenontObjects<UnityEngine.UI.Dropdown>(trans, out uiTargets);
        targets.AddRange(uiTargets);

        GetUiCompenontObjects<UnityEngine.UI.Slider>(trans, out uiTargets);
        targets.AddRange(uiTargets);

        GetUiCompenontObjects<UnityEngine.UI.Scrollbar>(trans, out uiTargets);
        targets.AddRange(uiTargets);
    }
}
