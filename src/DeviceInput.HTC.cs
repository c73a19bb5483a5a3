using UnityEngine;

/// <summary>
/// device input: the HTC plugin interface half (pose of a hand controller)
/// </summary>
public static partial class DeviceInput
{
    /// <summary>
    /// Fills the pose with the world position and rotation of the hand's controller; true while
    /// that controller is active in the scene.
    /// </summary>
    public static bool GetPose(Hand hand, out PoseTracker.Pose outPose)
    {
        GameObject controller = (hand == Hand.Right)
            ? VRTK.VRTK_DeviceFinder.GetControllerRightHand(false)
            : VRTK.VRTK_DeviceFinder.GetControllerLeftHand(false);

        outPose = new PoseTracker.Pose();
        if (controller == null)
        {
            return false;
        }
        outPose.pos = controller.transform.position;
        outPose.rot = controller.transform.rotation;
        return controller.activeInHierarchy;
    }
}
