/*
 * Turns touchpad presses on a chosen controller into four directional callbacks and a release
 * callback that subclasses override. Enabling starts a coroutine that polls until the SDK manager
 * exists and has set up. It then registers the press handler for the right hand, the left hand or
 * both hands, depending on the device field, and it registers the release handler. Disabling stops
 * the polling and unregisters the stored handlers, so the delegate fields are what link
 * registration to removal.
 */
using UnityEngine;
using VrPlayer.Input;

public class ControllerTouchpadHandler : MonoBehaviour
{
    /// <summary>
    /// Chooses whose press events are subscribed: right hand, left hand, or both hands for
    /// MainCamera. Any other value subscribes no press handler, but the release handler is still
    /// registered.
    /// </summary>
    public VRTK.VRTK_DeviceFinder.Devices device;
    /// <summary>
    /// Holds the exact delegate given to registration so that OnDisable can hand the same one back.
    /// It stays null until setup has completed.
    /// </summary>
    private VRTK.ControllerInteractionEventHandler touchpadPressedHandler;
    private VRTK.ControllerInteractionEventHandler touchpadReleasedHandler;

    public virtual void OnEnable()
    {
        // The coroutine is started by name so that OnDisable can stop it with the same string.
        this.StartCoroutine("WaitForSDKSetup");
    }

    public virtual void OnDisable()
    {
        this.StopCoroutine("WaitForSDKSetup");
        if (touchpadPressedHandler != null)
        {
            if (device == VRTK.VRTK_DeviceFinder.Devices.RightController)
            {
                InputCommon.UnRegisterRightHandEvent(touchpadPressedHandler, InputType.Input_TouchPressed);
            }
            else if (device == VRTK.VRTK_DeviceFinder.Devices.LeftController)
            {
                InputCommon.UnRegisterLeftHandEvent(touchpadPressedHandler, InputType.Input_TouchPressed);
            }
            else if (device == VRTK.VRTK_DeviceFinder.Devices.MainCamera)
            {
                InputCommon.UnRegisterBothHandsEvent(touchpadPressedHandler, InputType.Input_TouchPressed);
            }
        }

        if (touchpadReleasedHandler != null)
        {
            InputCommon.UnRegisterTouchReleasedEvent(touchpadReleasedHandler);
        }
    }

    /// <summary>
    /// The first check comes only after a 0.1-second wait, and checks repeat every 0.1 seconds
    /// until the manager instance exists and reports hasSetup.
    /// </summary>
    System.Collections.IEnumerator WaitForSDKSetup()
    {
        do
        {
            yield return new WaitForSeconds(0.1f);
        } while (VrPlayer.SDK.SDK_Manager.instance == null || !VrPlayer.SDK.SDK_Manager.instance.hasSetup);

        if (VrPlayer.SDK.SDK_Manager.instance.hasSetup)
        {
            touchpadPressedHandler = OnTouchpadPressed;
            if (device == VRTK.VRTK_DeviceFinder.Devices.RightController)
            {
                InputCommon.RegisterRightHandEvent(touchpadPressedHandler, InputType.Input_TouchPressed);
            }
            else if (device == VRTK.VRTK_DeviceFinder.Devices.LeftController)
            {
                InputCommon.RegisterLeftHandEvent(touchpadPressedHandler, InputType.Input_TouchPressed);
            }
            else if (device == VRTK.VRTK_DeviceFinder.Devices.MainCamera)
            {
                InputCommon.RegisterBothHandsEvent(touchpadPressedHandler, InputType.Input_TouchPressed);
            }

            touchpadReleasedHandler = OnTouchpadReleased;
            InputCommon.RegisterTouchReleasedEvent(touchpadReleasedHandler);
        }
    }

    void OnTouchpadReleased(object sender, VRTK.ControllerInteractionEventArgs args)
    {
        TouchpadReleased();
    }

    /// <summary>
    /// Splits the touchpad circle into four 90-degree sectors: 45 up to 135 is right, 135 up to 225
    /// is down, and 225 up to 315 is left. Everything else, including 0 to 45 and 315 to 360,
    /// counts as up. For example, 90 maps to right and 350 maps to up.
    /// </summary>
    void OnTouchpadPressed(object sender, VRTK.ControllerInteractionEventArgs args)
    {
        float angle = args.touchpadAngle;
        if (angle >= 45f && angle < 135f)
        {
            TouchpadRightPressed();
        }
        else if (angle >= 135f && angle < 225f)
        {
            TouchpadDownPressed();
        }
        else if (angle >= 225f && angle < 315f)
        {
            TouchpadLeftPressed();
        }
        else
        {
            TouchpadUpPressed();
        }
    }

    // 方向触摸松开
    protected virtual void TouchpadReleased()
    {
    }

    // 方向触摸左
    protected virtual void TouchpadLeftPressed()
    {
    }

    // 方向触摸右
    protected virtual void TouchpadRightPressed()
    {
    }

    // 方向触摸上
    protected virtual void TouchpadUpPressed()
    {
    }

    // 方向触摸下
    protected virtual void TouchpadDownPressed()
    {
    }
}
