/*
 * Routes text typed on a world-space keyboard or on a keyboard on either controller to one
 * registered callback. OnEnable picks the mode from the device type or from the stored user
 * setting. A caller opens input with RegisterInputCb, which fills the active fields and then shows
 * the world keyboard or puts both controller menus into input mode, and it closes input with
 * UnRegisterInputCb. Value-change listeners on all three fields are attached in OnEnable and
 * removed in OnDisable, but each handler forwards text only when the mode matches its own field.
 * Every third frame, Update moves the world keyboard so it keeps its recorded offset from the
 * current panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using VrPlayer.WordPrediction;
using VrPlayer.EventDispatch;
using VrPlayer.DatabaseHelper;
using VrPlayer.SDK;

namespace VrPlayer.Input
{
	/// <summary>
	/// The numeric values are cast directly from the stored KeyboardType setting in OnEnable, so 0
	/// and 1 must stay in step with what is saved.
	/// </summary>
	public enum InputMethodMode
	{
		WorldKeyboard = 0,    //世界系键盘模式 键盘位置随皮肤调整
		HandleKeyboard = 1,   //手柄输入模式 输入时隐藏一些功能按钮   跟随左右手柄
	}
	public class InputMethodManager : MonoBehaviour
	{
		/// <summary>
		/// Set by the first instance to run Awake; later instances remove this component and skip
		/// the rest of setup.
		/// </summary>
		public static InputMethodManager m_Instance = null;
		public Transform browserPanelReference;
		public Transform mainMenuReference;
		public InputMethodMode methodManager = InputMethodMode.WorldKeyboard;
		private Transform m_FollowReference = null;
		/// <summary>
		/// Keyboard position in each panel's local space, captured in OnEnable and applied again in
		/// Update.
		/// </summary>
		public Dictionary<Transform , Vector3> positionReference = new Dictionary<Transform , Vector3>();
		private const string worldKeyboardStr = "WorldKeyboard"; 
		private Vector3 relativePos = Vector3.zero;
		private InputField worldKeyboardField = null;
		private TextFieldBehaviour leftInputField = null;
		private TextFieldBehaviour rightInputField = null;
		private ControllerMenuManager leftManager = null;
		private ControllerMenuManager rightManager = null;
		private InputMethodEvent inputMethodHandler = null;
		private EndInputEvent endInputMethodHandler = null;
		private GameObject worldKeyboard;
		private Transform worldKeyboardTransform;
		private VrPlayer.UGUI.KeyboardHandler worldKeyboardHandler = null;
		/// <summary>
		/// Text length from the previous notification, passed to the callback with the new text so
		/// it can tell what changed; going from "ab" to "abc" passes 2 and then stores 3.
		/// </summary>
		private int inputOldLength = 0;
		private PlatformDeviceType m_Device = PlatformDeviceType.INVALID;
		/// <summary>
		/// initContext must not be null because its Length is read. The previous length is set
		/// before the fields are filled, so any change notification that follows compares against
		/// the initial text.
		/// </summary>
		public void RegisterInputCb(InputMethodEvent func , EndInputEvent endInputFunc, string initContext)
		{
			inputMethodHandler = func;
			endInputMethodHandler = endInputFunc;
			inputOldLength = initContext.Length;
			if(methodManager == InputMethodMode.HandleKeyboard)
			{
				if(leftManager != null)
				{
					if(leftInputField != null)
					{
						leftInputField.text = initContext;
					}
					leftManager.JoystickModeHandler(Joystick_MenuMode.JoystickInput);
				}
				if(rightManager != null)
				{
					if(rightInputField != null)
					{
						rightInputField.text = initContext;
					}
					rightManager.JoystickModeHandler(Joystick_MenuMode.JoystickInput);
				}
			}
			else if(methodManager == InputMethodMode.WorldKeyboard)
			{
				if(worldKeyboard != null)
				{
					worldKeyboard.SetActive(true);
					if(worldKeyboardField != null)
					{
						worldKeyboardField.text = initContext;
					}
					// The end-of-input callback is also handed to the keyboard handler, only in
					// world mode; UnRegisterInputCb clears it again.
					worldKeyboardHandler.endInputEvent = endInputMethodHandler;
				}
			}
		}
		/// <summary>
		/// Returns the controller menus to normal mode or hides the world keyboard, then drops both
		/// callbacks so later field changes reach nobody.
		/// </summary>
		public void UnRegisterInputCb()
		{
			if(methodManager == InputMethodMode.HandleKeyboard)
			{
				if(leftManager != null)
				{
					leftManager.JoystickModeHandler(Joystick_MenuMode.JoystickNormal);
				}
				if(rightManager != null)
				{
					rightManager.JoystickModeHandler(Joystick_MenuMode.JoystickNormal);
				}
			}
			else if(methodManager == InputMethodMode.WorldKeyboard)
			{
				if(worldKeyboard != null)
				{
					worldKeyboard.SetActive(false);
				}
				worldKeyboardHandler.endInputEvent = null;
			}
			inputMethodHandler = null;
			endInputMethodHandler = null;
		}
		private void Awake()
		{
			if (m_Instance == null)
			{
				m_Instance = this;
			}
			else
			{
				Destroy(this);
				return;
			}
			// Find with a plain name looks only at direct children, so the world keyboard must be
			// a child named WorldKeyboard; the input field and handler are taken from it and its
			// children.
			worldKeyboardTransform = transform.Find(worldKeyboardStr);
			worldKeyboard = worldKeyboardTransform.gameObject;
			worldKeyboardField = worldKeyboard.GetComponentInChildren<InputField>(true);
			worldKeyboardHandler = worldKeyboardTransform.GetComponent<VrPlayer.UGUI.KeyboardHandler>();
		}

		private void OnEnable()
		{
			Vector3 relativePos = Vector3.zero;
			m_Device = SDK_Manager.instance.platformDevice;
			// Oculus devices always use the world keyboard; other devices read the mode from the
			// first user-setting record.
			if(m_Device == PlatformDeviceType.OCULUS_RIFT || m_Device == PlatformDeviceType.OCULUS_GEAR || m_Device == PlatformDeviceType.STEAM_OCULUS)
			{
				methodManager = InputMethodMode.WorldKeyboard;
			}
			else
			{
				VrPlayer.DatabaseHelper.UserSettingRecord m_Record = VrPlayer.DatabaseHelper.DatabaseHelper.UserSetting_GetFirstRecord();
				methodManager = (InputMethodMode)m_Record.KeyboardType;
			}
			// Listeners are added on every enable and removed in OnDisable, so each field holds
			// one subscription at a time.
			RegisterHandleKeyboardInput();
			if(mainMenuReference != null)
			{
				// InverseTransformPoint stores the keyboard's current position in the panel's
				// local space, so Update can reproduce the same offset after the panel moves or
				// turns.
				relativePos = mainMenuReference.InverseTransformPoint(worldKeyboardTransform.position);
				positionReference[mainMenuReference] = relativePos;
			}
			if(browserPanelReference != null)
			{
				relativePos = browserPanelReference.InverseTransformPoint(worldKeyboardTransform.position);
				positionReference[browserPanelReference] = relativePos;
			}
		}

		private void OnDisable()
		{
			UnRegisterHandleKeyboardInput();
		}

		private void Update()
		{
			// The follow check runs on one frame in three to limit the work.
			if(UnityEngine.Time.frameCount % 3 == 0)
			{
				string currentUI = Views.ViewRoot.GetCurrentUiName();
				m_FollowReference = null;
				if(currentUI.Equals(UIType.UGUI_MainMenu.Name))
				{
					m_FollowReference = mainMenuReference;
				}
				else if(currentUI.Equals(UIType.UGUI_BrowserPanel.Name))
				{
					m_FollowReference = browserPanelReference;
				}
				else if(currentUI.Equals(UIType.UGUI_ScreenDrag.Name))
				{
					// The screen-drag view also follows the browser panel.
					m_FollowReference = browserPanelReference;
				}
				// With no matching view the keyboard stays where it is.
				if(m_FollowReference != null)
				{
					relativePos = positionReference[m_FollowReference];
					// TransformPoint turns the stored local offset back into world space; only the
					// position is set, not the rotation.
					worldKeyboardTransform.position = m_FollowReference.TransformPoint(relativePos);
				}
			}
		}
		/// <summary>
		/// Controllers are looked up through VRTK each time this runs; a missing hand leaves its
		/// manager and field as they were.
		/// </summary>
		private void RegisterHandleKeyboardInput()
		{
			GameObject leftHand = null;
			GameObject rightHand = null;
			leftHand = VRTK.VRTK_DeviceFinder.GetControllerLeftHand(false);
			if(leftHand != null)
			{
				leftManager = leftHand.GetComponentInChildren<ControllerMenuManager>(true);
				leftInputField = leftHand.GetComponentInChildren<VrPlayer.WordPrediction.TextFieldBehaviour>(true);
				if(leftInputField != null)
				{
					leftInputField.onValueChanged.AddListener(LeftInputHandler);
				}
			}
			rightHand = VRTK.VRTK_DeviceFinder.GetControllerRightHand(false);
			if(rightHand != null)
			{
				rightManager = rightHand.GetComponentInChildren<ControllerMenuManager>(true);
				rightInputField = rightHand.GetComponentInChildren<VrPlayer.WordPrediction.TextFieldBehaviour>(true);
				if(rightInputField != null)
				{
					rightInputField.onValueChanged.AddListener(RightInputHandler);
				}
			}
			if(worldKeyboardField != null)
			{
				worldKeyboardField.onValueChanged.AddListener(WorldInputHandler);
			}
		}
		private void UnRegisterHandleKeyboardInput()
		{
			if(leftInputField != null)
			{
				leftInputField.onValueChanged.RemoveListener(LeftInputHandler);
			}
			if(rightInputField != null)
			{
				rightInputField.onValueChanged.RemoveListener(RightInputHandler);
			}
			if(worldKeyboardField != null)
			{
				worldKeyboardField.onValueChanged.RemoveListener(WorldInputHandler);
			}
		}
		/// <summary>
		/// The left, right and world handlers share inputOldLength; each one ignores changes
		/// outside its own mode and leaves the stored length untouched.
		/// </summary>
		private void LeftInputHandler(string context)
		{
			if(methodManager == InputMethodMode.HandleKeyboard)
			{
				if(inputMethodHandler != null)
				{
					inputMethodHandler(context , inputOldLength);
				}
				inputOldLength = context.Length;
			}
		}
		private void RightInputHandler(string context)
		{
			if(methodManager == InputMethodMode.HandleKeyboard)
			{
				if(inputMethodHandler != null)
				{
					inputMethodHandler(context , inputOldLength);
				}
				inputOldLength = context.Length;
			}
		}
		private void WorldInputHandler(string context)
		{
			if(methodManager == InputMethodMode.WorldKeyboard)
			{
				if(inputMethodHandler != null)
				{
					inputMethodHandler(context , inputOldLength);
				}
				inputOldLength = context.Length;
			}
		}
	}
}
