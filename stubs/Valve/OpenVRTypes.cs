// Stand-in for SteamVR's openvr_api.cs: the 12 Valve.VR types that src/Valve/VR/OpenVRData.cs uses and does not declare (OpenVR's layouts).
namespace Valve.VR
{
    using System.Runtime.InteropServices;

    public struct HmdVector2_t { public float v0, v1; }

    public struct HmdVector3_t { public float v0, v1, v2; }

    public struct HmdMatrix34_t
    {
        public float m0, m1, m2, m3;
        public float m4, m5, m6, m7;
        public float m8, m9, m10, m11;
    }

    public struct HmdMatrix44_t
    {
        public float m0, m1, m2, m3;
        public float m4, m5, m6, m7;
        public float m8, m9, m10, m11;
        public float m12, m13, m14, m15;
    }

    public struct IntersectionMaskRectangle_t { public float m_flTopLeftX, m_flTopLeftY, m_flWidth, m_flHeight; }

    public struct IntersectionMaskCircle_t { public float m_flCenterX, m_flCenterY, m_flRadius; }

    public enum EVROverlayIntersectionMaskPrimitiveType { }

    public enum ETrackingUniverseOrigin { }

    public enum ETrackingResult { }

    public enum ETrackedDeviceProperty { }

    public enum EDualAnalogWhich { }

    /// <summary>
    /// The payload union of VREvent_t: every payload starts at offset 0.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct VREvent_Data_t
    {
        [FieldOffset(0)] public VREvent_Reserved_t reserved;
        [FieldOffset(0)] public VREvent_Controller_t controller;
        [FieldOffset(0)] public VREvent_Mouse_t mouse;
        [FieldOffset(0)] public VREvent_Scroll_t scroll;
        [FieldOffset(0)] public VREvent_Process_t process;
        [FieldOffset(0)] public VREvent_Notification_t notification;
        [FieldOffset(0)] public VREvent_Overlay_t overlay;
        [FieldOffset(0)] public VREvent_Status_t status;
        [FieldOffset(0)] public VREvent_Keyboard_t keyboard;
        [FieldOffset(0)] public VREvent_Ipd_t ipd;
        [FieldOffset(0)] public VREvent_Chaperone_t chaperone;
        [FieldOffset(0)] public VREvent_PerformanceTest_t performanceTest;
        [FieldOffset(0)] public VREvent_TouchPadMove_t touchPadMove;
        [FieldOffset(0)] public VREvent_SeatedZeroPoseReset_t seatedZeroPoseReset;
        [FieldOffset(0)] public VREvent_Screenshot_t screenshot;
        [FieldOffset(0)] public VREvent_ScreenshotProgress_t screenshotProgress;
        [FieldOffset(0)] public VREvent_ApplicationLaunch_t applicationLaunch;
        [FieldOffset(0)] public VREvent_EditingCameraSurface_t cameraSurface;
        [FieldOffset(0)] public VREvent_MessageOverlay_t messageOverlay;
        [FieldOffset(0)] public VREvent_Property_t property;
        [FieldOffset(0)] public VREvent_DualAnalog_t dualAnalog;
        [FieldOffset(0)] public VREvent_HapticVibration_t hapticVibration;
    }
}
