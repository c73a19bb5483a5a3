/*
 * Declares the input vocabulary: which controller an event comes from, the controller gestures,
 * joystick modes under a popup menu, key touch and press states, the key kinds and codes of the
 * virtual keyboard, keyboard pages and input method modes, plus delegates for finished input and
 * for input method updates.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.UGUI;
namespace VrPlayer.Input
{
    /// <summary>
    /// 控制器设备
    /// </summary>
    public enum ControllerDevice
    {
        LeftController,
        RightController,
        HeadsetController,
        All,
    }

    /// <summary>
    /// 手柄事件
    /// </summary>
    public enum InputType
    {
        Input_ShortMenu,
        Input_LongMenu,
        Input_Click,
        Input_PadDrag,
        Input_TouchPressed,
        Input_TouchReleased,
    }

    /// <summary>
    /// 弹出菜单下操作类型
    /// </summary>
    public enum Joystick_MenuMode
    {
        /// <summary>
        /// 普通
        /// </summary>
        JoystickNormal,
        /// <summary>
        /// 输入
        /// </summary>
        JoystickInput,
        /// <summary>
        /// 播放器
        /// </summary>
        JoystickPlayer,
    }

    /// <summary>
    /// 输入事件
    /// </summary>
    public enum KeyboardStatus
    {
        UNTOUCH,
        TOUCH,
        PRESS,
        UNPRESS,
        CLICK,
    }

    /// <summary>
    ///  键盘输入结束事件
    /// </summary>
    /// <param name="context"></param>
    public delegate void EndInputEvent(string context);

    /// <summary>
    /// 输入法事件代理
    /// </summary>
    /// <param name="context"></param>
    public delegate void InputMethodEvent(string context, int oldLength);


    /// <summary>
    /// 输入键类型
    /// </summary>
    public enum SmiKeyType
    {
        /// <summary>
        /// Each member is a single bit, from 1 for Key_Charater to 1024 for Key_None, so kinds can
        /// be combined and tested with &amp;, e.g. Key_Charater | Key_Digit = 3; without a Flags
        /// attribute, ToString on such a combination prints 3.
        /// </summary>
        Key_Charater = 1 << 0,                 // 字符
        Key_Digit = 1 << 1,                    // 数字
        Key_Symbol = 1 << 2,                   // 符号
        Key_BackSpace = 1 << 3,                // 退格
        Key_BlankSpace = 1 << 4,               // 空格
        Key_Confirm = 1 << 5,                  // 确
        Key_Left = 1 << 6,                     // 向左
        Key_Right = 1 << 7,                    // 向右
        Key_Up = 1 << 8,                       // 向上
        Key_Down = 1 << 9,                     // 向下
        Key_None = 1 << 10,                    // 其它
    }

    /// <summary>
    /// 键盘码
    /// </summary>
    public enum KeyboardCode
    {
        /// <summary>
        /// Values count from 0, so KEY_1 is 0 and KEY_9 is 8; a digit d maps to (KeyboardCode)(d -
        /// 1), the arrows follow at 9 to 12, and KEY_NONE is 13.
        /// </summary>
        KEY_1,
        KEY_2,
        KEY_3,
        KEY_4,
        KEY_5,
        KEY_6,
        KEY_7,
        KEY_8,
        KEY_9,
        KEY_UP,
        KEY_DOWN,
        KEY_LEFT,
        KEY_RIGHT,
        KEY_NONE,
    }

    /// <summary>
    /// 键盘模式
    /// </summary>
    public enum KeyboardOption
    {
        CHARACTER,
        SYMBOL,
        DIGIT,
        SOUND,
    }
}
