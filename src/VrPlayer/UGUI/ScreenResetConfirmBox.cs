/*
 * Confirmation box for resetting screens: confirming resets every draggable screen through
 * DragableReset and hides the box, and cancelling just hides it.
 */
namespace VrPlayer.UGUI
{
	using VrPlayer.Drag;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
using VrPlayer.Library;

    public class ScreenResetConfirmBox : ConfirmationBox
    {
        protected override void definiteCallback(PointerEventData data)
        {
            // 启动屏幕复位
			DragableReset.instance.ResetAllScreens();

			this.gameObject.SetActive(false);
        }
        protected override void negativeCallback(PointerEventData data)
        {
			this.gameObject.SetActive(false);
        }
    }
}
