/*
 * Declares OpenVR interop types: device poses, controller state, the payload structs carried by VR
 * events, overlay flags and input methods, intersection queries and results, and texture
 * descriptors. They cross to and from native OpenVR code, so each struct's field order, field
 * sizes and marshaling attributes make up its memory layout, and changing any of them shifts the
 * offsets the native side reads. C# structs default to sequential layout, so only some of them
 * spell StructLayout out.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

namespace Valve.VR
{
	public struct TrackedDevicePose_t
	{
		public HmdMatrix34_t mDeviceToAbsoluteTracking;
		public HmdVector3_t vVelocity;
		public HmdVector3_t vAngularVelocity;
		public ETrackingResult eTrackingResult;
		/// <summary>
		/// MarshalAs I1 sends this bool as one byte; the default marshaling as a four-byte BOOL
		/// would shift every field after it, and the same holds for the other I1 bools here.
		/// </summary>
		[MarshalAs(UnmanagedType.I1)]
		public bool bPoseIsValid;
		[MarshalAs(UnmanagedType.I1)]
		public bool bDeviceIsConnected;
	}

	public struct VRControllerAxis_t
	{
		public float x;
		public float y;
	}

	/// <summary>
	/// The two masks hold one bit per button id, and rAxis0 to rAxis4 are five analog axes, each an
	/// x and y pair.
	/// </summary>
	public struct VRControllerState_t
	{
		public uint unPacketNum;
		/// <summary>
		/// Button id n is down when (ulButtonPressed &amp; (1UL &lt;&lt; n)) != 0; for id 33 that
		/// tests bit 33, which is past the 32 bits a uint could hold.
		/// </summary>
		public ulong ulButtonPressed;
		public ulong ulButtonTouched;
		public VRControllerAxis_t rAxis0;
		public VRControllerAxis_t rAxis1;
		public VRControllerAxis_t rAxis2;
		public VRControllerAxis_t rAxis3;
		public VRControllerAxis_t rAxis4;
	}

	public struct VREvent_ApplicationLaunch_t
	{
		public uint pid;
		public uint unArgsHandle;
	}

	public struct VREvent_Chaperone_t
	{
		public ulong m_nPreviousUniverse;
		public ulong m_nCurrentUniverse;
	}

	public struct VREvent_Controller_t
	{
		public uint button;
	}

	public struct VREvent_DualAnalog_t
	{
		public float x;
		public float y;
		public float transformedX;
		public float transformedY;
		public EDualAnalogWhich which;
	}

	public struct VREvent_EditingCameraSurface_t
	{
		public ulong overlayHandle;
		public uint nVisualMode;
	}

	public struct VREvent_HapticVibration_t
	{
		public ulong containerHandle;
		public ulong componentHandle;
		public float fDurationSeconds;
		public float fFrequency;
		public float fAmplitude;
	}

	public struct VREvent_Ipd_t
	{
		public float ipdMeters;
	}

	/// <summary>
	/// The eight cNewInput bytes are separate fields, so the struct keeps a fixed inline eight-byte
	/// buffer without an array marshaled by value.
	/// </summary>
	public struct VREvent_Keyboard_t
	{
		public byte cNewInput0;
		public byte cNewInput1;
		public byte cNewInput2;
		public byte cNewInput3;
		public byte cNewInput4;
		public byte cNewInput5;
		public byte cNewInput6;
		public byte cNewInput7;
		public ulong uUserValue;
	}

	public struct VREvent_MessageOverlay_t
	{
		public uint unVRMessageOverlayResponse;
	}

	public struct VREvent_Mouse_t
	{
		public float x;
		public float y;
		public uint button;
	}

	public struct VREvent_Notification_t
	{
		public ulong ulUserValue;
		public uint notificationId;
	}

	public struct VREvent_Overlay_t
	{
		public ulong overlayHandle;
	}

	public struct VREvent_PerformanceTest_t
	{
		public uint m_nFidelityLevel;
	}

	public struct VREvent_Process_t
	{
		public uint pid;
		public uint oldPid;
		[MarshalAs(UnmanagedType.I1)]
		public bool bForced;
	}

	public struct VREvent_Property_t
	{
		public ulong container;
		public ETrackedDeviceProperty prop;
	}

	public struct VREvent_Reserved_t
	{
		public ulong reserved0;
		public ulong reserved1;
	}

	public struct VREvent_ScreenshotProgress_t
	{
		public float progress;
	}

	public struct VREvent_Screenshot_t
	{
		public uint handle;
		public uint type;
	}

	public struct VREvent_Scroll_t
	{
		public float xdelta;
		public float ydelta;
		public uint repeatCount;
	}

	public struct VREvent_SeatedZeroPoseReset_t
	{
		[MarshalAs(UnmanagedType.I1)]
		public bool bResetBySystemMenu;
	}

	public struct VREvent_Status_t
	{
		public uint statusState;
	}

	public struct VREvent_TouchPadMove_t
	{
		[MarshalAs(UnmanagedType.I1)]
		public bool bFingerDown;
		public float flSecondsFingerDown;
		public float fValueXFirst;
		public float fValueYFirst;
		public float fValueXRaw;
		public float fValueYRaw;
	}

	/// <summary>
	/// Common event envelope: eventType tells which payload in data is valid, and
	/// trackedDeviceIndex names the device the event concerns.
	/// </summary>
	public struct VREvent_t
	{
		public uint eventType;
		public uint trackedDeviceIndex;
		public float eventAgeSeconds;
		public VREvent_Data_t data;
	}

	public enum VRMessageOverlayResponse
	{
		ButtonPress_0,
		ButtonPress_1,
		ButtonPress_2,
		ButtonPress_3,
		CouldntFindSystemOverlay,
		CouldntFindOrCreateClientOverlay,
		ApplicationQuit,
	}

	/// <summary>
	/// Values run from 0 to 15 and are not powers of two, so each member is one flag index set on
	/// its own; OR-ing them yields another member, e.g. Curved | RGSS4X = 1 | 2 = 3, which is
	/// NoDashboardTab.
	/// </summary>
	public enum VROverlayFlags
	{
		None = 0,
		Curved = 1,
		RGSS4X = 2,
		NoDashboardTab = 3,
		AcceptsGamepadEvents = 4,
		ShowGamepadFocus = 5,
		SendVRScrollEvents = 6,
		SendVRTouchpadEvents = 7,
		ShowTouchPadScrollWheel = 8,
		TransferOwnershipToInternalProcess = 9,
		SideBySide_Parallel = 10,
		SideBySide_Crossed = 11,
		Panorama = 12,
		StereoPanorama = 13,
		SortWithNonSceneOverlays = 14,
		VisibleInDashboard = 15,
	}

	public enum VROverlayInputMethod
	{
		None = 0,
		Mouse = 1,
		DualAnalog = 2,
	}

	/// <summary>
	/// Explicit layout puts both members at offset 0, so rectangle and circle share the same bytes
	/// like a union; writing one overwrites the other, and only the one named by m_nPrimitiveType
	/// should be read.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct VROverlayIntersectionMaskPrimitive_Data_t
	{
		[FieldOffset(0)]
		public IntersectionMaskRectangle_t m_Rectangle;

		[FieldOffset(0)]
		public IntersectionMaskCircle_t m_Circle;
	}
	public struct VROverlayIntersectionMaskPrimitive_t
	{
		public EVROverlayIntersectionMaskPrimitiveType m_nPrimitiveType;
		public VROverlayIntersectionMaskPrimitive_Data_t m_Primitive;
	}

	public struct VROverlayIntersectionParams_t
	{
		public HmdVector3_t vSource;
		public HmdVector3_t vDirection;
		public ETrackingUniverseOrigin eOrigin;
	}

	public struct VROverlayIntersectionResults_t
	{
		public HmdVector3_t vPoint;
		public HmdVector3_t vNormal;
		public HmdVector2_t vUVs;
		public float fDistance;
	}

	public enum VROverlayTransformType
	{
		VROverlayTransform_Absolute,
		VROverlayTransform_TrackedDeviceRelative,
		VROverlayTransform_SystemOverlay,
		VROverlayTransform_TrackedComponent,
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct VRTextureBounds_t
	{
		public float uMin;
		public float vMin;
		public float uMax;
		public float vMax;
	}

	/// <summary>
	/// IntPtr is pointer-sized, so this struct's size and the offsets of mProjection and vRange
	/// differ between 32-bit and 64-bit processes.
	/// </summary>
	public struct VRTextureDepthInfo_t
	{
		public IntPtr handle;
		public HmdMatrix44_t mProjection;
		public HmdVector2_t vRange;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct VRTextureWithDepth_t
	{
		public VRTextureDepthInfo_t depth;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct VRTextureWithPoseAndDepth_t
	{
		public VRTextureDepthInfo_t depth;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct VRTextureWithPose_t
	{
		public HmdMatrix34_t mDeviceToAbsoluteTracking;
	}

	public struct VRVulkanTextureData_t
	{
		public ulong m_nImage;
		public IntPtr m_pDevice;
		public IntPtr m_pPhysicalDevice;
		public IntPtr m_pInstance;
		public IntPtr m_pQueue;
		public uint m_nQueueFamilyIndex;

		public uint m_nWidth;
		public uint m_nHeight;
		public uint m_nFormat;
		public uint m_nSampleCount;
	}
}
