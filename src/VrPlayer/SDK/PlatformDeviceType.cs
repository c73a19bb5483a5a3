/*
 * Lists the headset platforms the player distinguishes, with INVALID for none.
 */
using UnityEngine;
using Valve.VR;
namespace VrPlayer.SDK
{
    public enum PlatformDeviceType
    {
        STEAM_VIVE,
        STEAM_OCULUS,
        OCULUS_RIFT,
        OCULUS_GEAR,
        INVALID,
    }
}
