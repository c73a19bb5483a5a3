// Stand-in for the Oculus Utilities: OVRManager (headset presence, mount events, the system quit prompt).
using System;
using UnityEngine;

/// <summary>
/// No headset exists here: the host and the tests set isHmdPresent and raise the mount events
/// with RaiseHMDMounted / RaiseHMDUnmounted (real OVRManager raises them from its Update).
/// </summary>
public class OVRManager : MonoBehaviour
{
    public static bool isHmdPresent { get; set; } = true;

    /// <summary>How many times the system quit prompt was asked for.</summary>
    public static int confirmQuitRequests;

    public static event Action HMDMounted;
    public static event Action HMDUnmounted;

    public static void RaiseHMDMounted()
    {
        if (HMDMounted != null)
        {
            HMDMounted();
        }
    }

    public static void RaiseHMDUnmounted()
    {
        if (HMDUnmounted != null)
        {
            HMDUnmounted();
        }
    }

    public static void PlatformUIConfirmQuit()
    {
        confirmQuitRequests++;
    }
}
