// Stand-in for HTC's plugin: PoseTracker.Pose (a tracked device pose: position and rotation).
using UnityEngine;

public class PoseTracker
{
    public struct Pose
    {
        public Vector3 pos;
        public Quaternion rot;
    }
}
