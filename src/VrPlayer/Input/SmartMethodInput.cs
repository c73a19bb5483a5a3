/*
 * Translates key clicks and trigger presses from the parent KeyboardMenuController into
 * smart-input key types and routes them to one of two events, depending on whether a word is being
 * typed. The first letter key switches into word mode, and it stays there until WordInputEnd is
 * called. Each event receives only key types whose bits overlap its mask.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace VrPlayer.Input
{
	//智能输入法控制器
	public class SmartMethodInput : MonoBehaviour
	{
		public class SmiEvent : UnityEvent<SmiKeyType , KeyboardCode> { }
		private bool wordIsInput = false;    //输入状态 true为单词筛选输入 false为单字输入
		/// <summary>
		/// SmiKeyType values are tested against these masks with a bitwise AND, so a key type
		/// reaches the word or character event only when one of its bits is set in the matching
		/// mask.
		/// </summary>
		private const int wordFlag = 0x000000E9;      //0000 0000 0000 0000 0000 0000 1110 1001
		private const int charaterFlag = 0x000000fe;  //0000 0000 0000 0000 0000 0000 1111 1110

		public SmiEvent m_SmiCharaterEvent = new SmiEvent();
		public SmiEvent m_SmiWordEvent = new SmiEvent();

		private KeyboardMenuController keyboardHandler;
		/// <summary>
		/// Returns to single-character routing; word mode ends only through this method.
		/// </summary>
		public void WordInputEnd()
		{
			wordIsInput = false;
		}

		private void Awake()
		{
			keyboardHandler = GetComponentInParent<KeyboardMenuController>();
		}

		private void OnEnable()
		{
			if(keyboardHandler != null)
			{
				// Only clicks are received, so a long press, which suppresses the click, never
				// reaches this class; a long press on up or down changes mode instead of sending
				// backspace or space.
				keyboardHandler.buttonClickEvents.AddListener(TouchpadHandler);
				keyboardHandler.triggerPressedEvents.AddListener(TriggerHandler);
			}
		}
		private void OnDisable()
		{
			if(keyboardHandler != null)
			{
				keyboardHandler.buttonClickEvents.RemoveListener(TouchpadHandler);
				keyboardHandler.triggerPressedEvents.RemoveListener(TriggerHandler);
			}
		}

		/// <summary>
		/// The trigger confirms in whichever mode is active, passing KEY_NONE because no touchpad
		/// key is involved.
		/// </summary>
		private void TriggerHandler()
		{
			if(wordIsInput)
			{
				m_SmiWordEvent.Invoke(SmiKeyType.Key_Confirm , KeyboardCode.KEY_NONE);
			}
			else
			{
				m_SmiCharaterEvent.Invoke(SmiKeyType.Key_Confirm , KeyboardCode.KEY_NONE);
			}
		}

		/// <summary>
		/// The mapping depends on the keyboard mode. In character mode KEY_1 gives a symbol and
		/// KEY_2 to KEY_9 give letters. In digit mode KEY_DOWN also counts as a digit, matching its
		/// "0" label. Up, left and right mean backspace, left and right in all three handled modes.
		/// Any code not listed, and any other mode, stays Key_None.
		/// </summary>
		private SmiKeyType Translate(KeyboardCode keyCode , KeyboardOption keyType)
		{
			SmiKeyType smiKeyCode = SmiKeyType.Key_None;
			switch(keyType)
			{
			case KeyboardOption.CHARACTER:
				if(keyCode >= KeyboardCode.KEY_2 && keyCode <= KeyboardCode.KEY_9)
				{
					smiKeyCode = SmiKeyType.Key_Charater;
				}
				else if(keyCode == KeyboardCode.KEY_1)
				{
					smiKeyCode = SmiKeyType.Key_Symbol;
				}
				else if(keyCode == KeyboardCode.KEY_UP)
				{
					smiKeyCode = SmiKeyType.Key_BackSpace;
				}
				else if(keyCode == KeyboardCode.KEY_DOWN)
				{
					smiKeyCode = SmiKeyType.Key_BlankSpace;
				}
				else if(keyCode == KeyboardCode.KEY_LEFT)
				{
					smiKeyCode = SmiKeyType.Key_Left;
				}
				else if(keyCode == KeyboardCode.KEY_RIGHT)
				{
					smiKeyCode = SmiKeyType.Key_Right;
				}
				break;
			case KeyboardOption.DIGIT:
				if((keyCode >= KeyboardCode.KEY_1 && keyCode <= KeyboardCode.KEY_9) || keyCode == KeyboardCode.KEY_DOWN)
				{
					smiKeyCode = SmiKeyType.Key_Digit;
				}
				else if(keyCode == KeyboardCode.KEY_UP)
				{
					smiKeyCode = SmiKeyType.Key_BackSpace;
				}
				else if(keyCode == KeyboardCode.KEY_LEFT)
				{
					smiKeyCode = SmiKeyType.Key_Left;
				}
				else if(keyCode == KeyboardCode.KEY_RIGHT)
				{
					smiKeyCode = SmiKeyType.Key_Right;
				}
				break;
			case KeyboardOption.SYMBOL:
				if(keyCode >= KeyboardCode.KEY_1 && keyCode <= KeyboardCode.KEY_9)
				{
					smiKeyCode = SmiKeyType.Key_Symbol;
				}
				else if(keyCode == KeyboardCode.KEY_UP)
				{
					smiKeyCode = SmiKeyType.Key_BackSpace;
				}
				else if(keyCode == KeyboardCode.KEY_DOWN)
				{
					smiKeyCode = SmiKeyType.Key_BlankSpace;
				}
				else if(keyCode == KeyboardCode.KEY_LEFT)
				{
					smiKeyCode = SmiKeyType.Key_Left;
				}
				else if(keyCode == KeyboardCode.KEY_RIGHT)
				{
					smiKeyCode = SmiKeyType.Key_Right;
				}
				break;
			}
			return smiKeyCode;
		}

		private void TouchpadHandler(KeyboardCode keyCode , KeyboardOption keyType)
		{
			SmiKeyType smiKeyCode = Translate(keyCode , keyType);
			//首次输入标记为单词输入
			if((!wordIsInput) && smiKeyCode == SmiKeyType.Key_Charater)
			{
				wordIsInput = true;
			}
			//单词输入状态下处理输入事件
			if(wordIsInput)
			{
				if((int)(smiKeyCode & (SmiKeyType)wordFlag) != 0)
				{
					m_SmiWordEvent.Invoke(smiKeyCode , keyCode);
				}
			}
			else
			{
				if((int)(smiKeyCode & (SmiKeyType)charaterFlag) != 0)
				{
					m_SmiCharaterEvent.Invoke(smiKeyCode , keyCode);
				}
			}
		}
	}
}
