/*
 * Turns touchpad events from one VRTK controller into key highlights and keyboard events for a
 * controller keyboard. The keyboard has a three-by-three grid of keys plus up, down, left and
 * right keys. ChangeStatus maps the touchpad axis to a key, recolors grid keys or swaps sprites on
 * direction keys, and raises touch, untouch, click and release events. A press held longer than
 * half a second is caught by MonitorHandler, which polls every 0.1 seconds and raises a single
 * press event; the click on release is then skipped. A press listener of its own lets a long press
 * on up or down step between keyboard modes, which relabels the keys and the mode indicator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using VRTK;

namespace VrPlayer.Input
{
	//输入法键盘响应刺激逻辑 有两种刺激 1.按键状态切换(8方向以及中心键)  2.按键动作的绑定(点击事件/按下事件/释放事件)
	public class KeyboardMenuController : MonoBehaviour
	{
		/// <summary>
		/// Indexed directly by KeyboardCode value; it needs an entry for every code up to KEY_RIGHT
		/// because ClearColor walks that whole range.
		/// </summary>
		public Image[]  m_KeysImageDic;
		/// <summary>
		/// Also indexed by KeyboardCode value; UpdateKeyContext writes the grid labels and the
		/// KEY_DOWN label.
		/// </summary>
		public Text[]   m_KeysTextDic;
		public Transform panelObject;
		public Transform verticalOption;
		/// <summary>
		/// Mode indicator images keyed by their upper-cased object names, which must match
		/// KeyboardOption names for UpdateVerticalStatus to find them.
		/// </summary>
		private Dictionary<string , Image> m_VerticalImageDic = new Dictionary<string, Image>();
		private List<Image> m_VerticalImageList = new List<Image>();
		protected bool touchpadTouched = false;
		private bool hasPressed = false;
		/// <summary>
		/// Key and mode recorded when the press starts; MonitorHandler reports these on a long
		/// press.
		/// </summary>
		private KeyboardCode m_PressKeyCode;
		private KeyboardOption m_PressKeyType;
		/// <summary>
		/// Set once a long press has been reported, so MonitorHandler fires only once per press and
		/// the release skips the click.
		/// </summary>
		private bool hasNotified = false;
		private bool m_TouchpadPressed = false;
		private float m_TouchpadPressTime;
		public VRTK_ControllerEvents events;

		public Color normalColor = new Color(114/255f , 119/255f , 124/255f , 1);
		public Color hoverColor = new Color(5/255f , 204/255f , 255/255f , 1);
		public Color pressColor = new Color(3/255f , 160/255f , 255/255f , 1);

		public Sprite normalSprie = null;
		public Sprite hoverSprie = null;
		public Sprite pressSprie = null;

		public KeyboardOption keyboardMode = KeyboardOption.CHARACTER;

		public KeyboardEvent buttonTouchEvents = new KeyboardEvent();
		public KeyboardEvent buttonUntouchEvents = new KeyboardEvent();
		public KeyboardEvent buttonPressEvents = new KeyboardEvent();
		public KeyboardEvent buttonReleaseEvents = new KeyboardEvent();
		public KeyboardEvent buttonClickEvents = new KeyboardEvent();

		public UnityEvent triggerPressedEvents = new UnityEvent();
		/// <summary>
		/// Seconds a press must be held before it counts as a long press.
		/// </summary>
		private float during = 0.5f;
		/// <summary>
		/// Registered on buttonPressEvents, so only a long press changes mode: up moves to the
		/// previous KeyboardOption and down to the next, stopping at CHARACTER and DIGIT.
		/// </summary>
		private void DirectionPressed(KeyboardCode code,KeyboardOption option)
		{
			if(code == KeyboardCode.KEY_UP)
			{
				if(keyboardMode > KeyboardOption.CHARACTER)
				{
					UpdateKeyboard(keyboardMode - 1);
				}
			}
			else if(code == KeyboardCode.KEY_DOWN)
			{
				if(keyboardMode < KeyboardOption.DIGIT)
				{
					UpdateKeyboard(keyboardMode + 1);
				}
			}
		}
		/// <summary>
		/// Picks the label set for the current mode and writes one string per grid key, indexed by
		/// key code, plus a separate label for KEY_DOWN. A mode without its own set blanks the
		/// grid. Each label array needs an entry for every code up to KEY_9.
		/// </summary>
		private void UpdateKeyContext()
		{
			string[] keysContextArr = null;
			string confirmText = null;
			if(m_KeysTextDic != null && m_KeysTextDic.Length > 0)
			{
				if(keyboardMode == KeyboardOption.CHARACTER)
				{
					keysContextArr = JoystickGolbal.characters;
					confirmText = "_";
				}
				else if(keyboardMode == KeyboardOption.SYMBOL)
				{
					keysContextArr = JoystickGolbal.symbols;
					confirmText = "_";
				}
				else if(keyboardMode == KeyboardOption.DIGIT)
				{
					keysContextArr = JoystickGolbal.digits;
					confirmText = "0";
				}
				else
				{
					keysContextArr = new string[] { string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty };
					confirmText = " ";
				}
				// Codes past KEY_9 other than KEY_DOWN keep their current labels.
				foreach(KeyboardCode m_KeyCode in Enum.GetValues(typeof(KeyboardCode)))
				{
					if(m_KeyCode <= KeyboardCode.KEY_9 && m_KeysTextDic[(int)m_KeyCode] != null)
					{
						m_KeysTextDic[(int)m_KeyCode].text = keysContextArr[(int)m_KeyCode];
					}
					else if(m_KeyCode == KeyboardCode.KEY_DOWN && m_KeysTextDic[(int)m_KeyCode] != null)
					{
						m_KeysTextDic[(int)m_KeyCode].text = confirmText;
					}
				}
			}
		}
		/// <summary>
		/// Resets every indicator, then highlights the one named after the current mode; if none
		/// matches, all of them stay normal.
		/// </summary>
		private void UpdateVerticalStatus()
		{
			foreach(var image in m_VerticalImageList)
			{
				image.color = normalColor;
			}
			Image m_Image = null;
			if(m_VerticalImageDic.TryGetValue(Enum.GetName(typeof(KeyboardOption) , keyboardMode) , out m_Image))
			{
				m_Image.color = hoverColor;
			}
		}
		private void UpdateKeyboard(KeyboardOption mode)
		{
			keyboardMode = mode;
			UpdateKeyContext();
			UpdateVerticalStatus();
		}
		/// <summary>
		/// Polled every 0.1 seconds from Awake. A press at time 10.0 is reported on the first poll
		/// after 10.5, so the report can lag by up to one poll.
		/// </summary>
		private void MonitorHandler()
		{
			if(!hasNotified && m_TouchpadPressed && Mathf.Abs(UnityEngine.Time.time - m_TouchpadPressTime) > during)
			{
				buttonPressEvents.Invoke(m_PressKeyCode , m_PressKeyType);
				hasNotified = true;
			}
		}
		protected virtual void Awake()
		{
			Initialize();
			buttonPressEvents.AddListener(DirectionPressed);
			InvokeRepeating("MonitorHandler",0,0.1f);
			// Collects Image components under the indicator root, inactive ones included;
			// Dictionary.Add throws if two images share the same upper-cased name.
			verticalOption.GetComponentsInChildren(true , m_VerticalImageList);
			foreach(var image in m_VerticalImageList)
			{
				m_VerticalImageDic.Add(image.name.ToUpper() , image);
			}
			UpdateVerticalStatus();
		}
		protected virtual void Initialize()
		{
			if(events == null)
			{
				events = GetComponentInParent<VRTK_ControllerEvents>();
			}
		}

		/// <summary>
		/// When no controller events were found, an error is logged and no subscriptions are made.
		/// </summary>
		protected virtual void OnEnable()
		{
			if (events == null)
			{
				VRTK_Logger.Error(VRTK_Logger.GetCommonMessage(VRTK_Logger.CommonMessageKeys.REQUIRED_COMPONENT_MISSING_NOT_INJECTED, "RadialMenuController", "VRTK_ControllerEvents", "events", "the parent"));
				return;
			}

			events.TouchpadPressed += DoTouchpadClicked;
			events.TouchpadReleased += DoTouchpadUnclicked;
			events.TouchpadTouchStart += DoTouchpadTouched;
			events.TouchpadTouchEnd += DoTouchpadUntouched;
			events.TouchpadAxisChanged += DoTouchpadAxisChanged;
			events.TriggerPressed += DoTriggerPressed;

			// Every enable starts in character mode, whatever mode was last used.
			UpdateKeyboard(KeyboardOption.CHARACTER);
		}

		private void DoTriggerPressed(object sender, ControllerInteractionEventArgs e)
		{
			if(triggerPressedEvents != null) triggerPressedEvents.Invoke();
		}

		protected virtual void OnDisable()
		{
			events.TouchpadPressed -= DoTouchpadClicked;
			events.TouchpadReleased -= DoTouchpadUnclicked;
			events.TouchpadTouchStart -= DoTouchpadTouched;
			events.TouchpadTouchEnd -= DoTouchpadUntouched;
			events.TouchpadAxisChanged -= DoTouchpadAxisChanged;
			events.TriggerPressed -= DoTriggerPressed;
		}

		protected virtual void DoShowMenu(float initialAngle, object sender = null)
		{

		}
		protected virtual void DoHideMenu(bool force, object sender = null)
		{

		}

		/// <summary>
		/// Looks up this controller's reference through VRTK and sends it a pulse of the given
		/// strength; does nothing without events.
		/// </summary>
		protected virtual void AttemptHapticPulse(float strength)
		{
			if(events)
			{
				var trackedController = events.gameObject;
				var controllerReference = VRTK_DeviceFinder.GetControllerIndex(trackedController);
				var controllerForVibration = VRTK_ControllerReference.GetControllerReference(controllerReference);
				VRTK_ControllerHaptics.TriggerHapticPulse(controllerForVibration, strength);
			}
		}

		/// <summary>
		/// Grid keys are reset by color and direction keys by sprite, matching how ChangeStatus
		/// highlights them.
		/// </summary>
		public void ClearColor()
		{
			for(int i = 0; i <= (int)KeyboardCode.KEY_RIGHT ;i++)
			{
				if(i <= (int)KeyboardCode.KEY_9)
				{
					m_KeysImageDic[i].color = normalColor;
				}
				else
				{
					m_KeysImageDic[i].sprite = normalSprie;
				}
			}
		}
		/// <summary>
		/// The axis is cut at ±0.24 and ±0.7. An x below -0.7 is left and an x at or above 0.7 is
		/// right; otherwise x picks the grid column and y the row, with y above 0.7 as up and at or
		/// below -0.7 as down. For example, (0.1, 0.5) falls in the middle column and top row,
		/// giving KEY_2, and (0.5, -0.8) gives KEY_DOWN.
		/// </summary>
		public void ChangeStatus(Vector2 axis , KeyboardStatus status)
		{
			Color m_Color = normalColor;
			KeyboardCode m_KeyCode = KeyboardCode.KEY_1;
			Sprite m_Sprite = normalSprie;
			// All keys are reset first so that only the key under the finger ends up highlighted.
			ClearColor();
			if(axis.x < -0.7f)
			{
				m_KeyCode = KeyboardCode.KEY_LEFT;
			}
			else if(axis.x < -0.24)
			{
				if(axis.y > 0.7f)
				{
					m_KeyCode = KeyboardCode.KEY_UP;
				}
				else if (axis.y > 0.24f)
				{
					m_KeyCode = KeyboardCode.KEY_1;
				}
				else if(axis.y > -0.24f)
				{
					m_KeyCode = KeyboardCode.KEY_4;
				}
				else if(axis.y > -0.7f)
				{
					m_KeyCode = KeyboardCode.KEY_7;
				}
				else
				{
					m_KeyCode = KeyboardCode.KEY_DOWN;
				}
			}
			else if(axis.x < 0.24)
			{
				if(axis.y > 0.7f)
				{
					m_KeyCode = KeyboardCode.KEY_UP;
				}
				else if (axis.y > 0.24f)
				{
					m_KeyCode = KeyboardCode.KEY_2;
				}
				else if(axis.y > -0.24f)
				{
					m_KeyCode = KeyboardCode.KEY_5;
				}
				else if(axis.y > -0.7f)
				{
					m_KeyCode = KeyboardCode.KEY_8;
				}
				else
				{
					m_KeyCode = KeyboardCode.KEY_DOWN;
				}
			}
			else if (axis.x < 0.7)
			{
				if(axis.y > 0.7f)
				{
					m_KeyCode = KeyboardCode.KEY_UP;
				}
				else if (axis.y > 0.24f)
				{
					m_KeyCode = KeyboardCode.KEY_3;
				}
				else if(axis.y > -0.24f)
				{
					m_KeyCode = KeyboardCode.KEY_6;
				}
				else if(axis.y > -0.7f)
				{
					m_KeyCode = KeyboardCode.KEY_9;
				}
				else
				{
					m_KeyCode = KeyboardCode.KEY_DOWN;
				}
			}
			else
			{
				m_KeyCode = KeyboardCode.KEY_RIGHT;
			}
			if(status == KeyboardStatus.TOUCH)
			{
				m_Color = hoverColor;
				m_Sprite = hoverSprie;
				buttonTouchEvents.Invoke(m_KeyCode , keyboardMode);
			}
			else if(status == KeyboardStatus.UNTOUCH)
			{
				m_Color = normalColor;
				m_Sprite = normalSprie;
				buttonUntouchEvents.Invoke(m_KeyCode , keyboardMode);
			}
			else if(status == KeyboardStatus.PRESS)
			{
				// A press only records the key, mode and time; the press event itself comes from
				// MonitorHandler once the hold is long enough.
				m_Color = pressColor;
				m_Sprite = pressSprie;
				m_TouchpadPressed = true;
				m_TouchpadPressTime = UnityEngine.Time.time;
				m_PressKeyCode = m_KeyCode;
				m_PressKeyType = keyboardMode;
			}
			else if(status == KeyboardStatus.UNPRESS)
			{
				// The release uses the key under the finger at that moment, not the pressed key,
				// so pressing KEY_5 and sliding to KEY_6 before release clicks KEY_6.
				m_Color = hoverColor;
				m_Sprite = hoverSprie;
				m_TouchpadPressed = false;
				m_PressKeyCode = m_KeyCode;
				m_PressKeyType = keyboardMode;
				// The click is skipped when a long press was already reported; the release event
				// always fires, and the flag is cleared for the next press.
				if(!hasNotified) buttonClickEvents.Invoke(m_KeyCode , keyboardMode);
				buttonReleaseEvents.Invoke(m_KeyCode , keyboardMode);
				hasNotified = false;
			}
			if(m_KeyCode <= KeyboardCode.KEY_9)
			{
				m_KeysImageDic[(int)m_KeyCode].color = m_Color;
			}
			else
			{
				m_KeysImageDic[(int)m_KeyCode].sprite = m_Sprite;
			}
		}
		protected virtual void DoTouchpadClicked(object sender , ControllerInteractionEventArgs e)
		{
			hasPressed = true;
			ChangeStatus(e.touchpadAxis , KeyboardStatus.PRESS);
		}
		protected virtual void DoTouchpadUnclicked(object sender , ControllerInteractionEventArgs e)
		{
			hasPressed = false;
			ChangeStatus(e.touchpadAxis , KeyboardStatus.UNPRESS);
		}

		protected virtual void DoTouchpadTouched(object sender, ControllerInteractionEventArgs e)
		{
			touchpadTouched = true;
			ChangeStatus(e.touchpadAxis , KeyboardStatus.TOUCH);
		}

		protected virtual void DoTouchpadUntouched(object sender, ControllerInteractionEventArgs e)
		{
			touchpadTouched = false;
			ChangeStatus(e.touchpadAxis , KeyboardStatus.UNTOUCH);
		}

		protected virtual void DoTouchpadAxisChanged(object sender, ControllerInteractionEventArgs e)
		{
			// Axis changes move the hover highlight only while the pad is touched and not pressed,
			// so the pressed key keeps its press color while held.
			if (!touchpadTouched)
			{
				return;
			}
			if(!hasPressed)
			{
				ChangeStatus(e.touchpadAxis , KeyboardStatus.TOUCH);
			}
		}
	}
}
