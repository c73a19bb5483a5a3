/*
 * Declares browser key codes, the user agent to present, page load status and the parameters a web
 * view starts with.
 */
using UnityEngine;
using VrPlayer.UGUI;
namespace VrPlayer.Browser
{
    /// <summary>
    /// 按键值
    /// </summary>
    enum KEY_CODE
    {
        /// <summary>
        /// Values are set explicitly, so these keep their numbers wherever members are added.
        /// </summary>
        KEY_ENTER = 66,
        KEYCODE_MOVE_END = 123,
    }

    /// <summary>
    /// 客户端UserAgent
    /// </summary>
    public enum UserAgent
    {
        PC,
        PAD,
        PHONE
    }

    public enum LoadStatus
    {
        END,
        START,
        ERROR
    }

    public delegate void PlayOnlineStopEvent(string path);

    public struct InitParams
    {
        /// <summary>
        /// 客户端UserAgent
        /// </summary>
        public UserAgent mode;
        public string urlAddress;
    }

}
