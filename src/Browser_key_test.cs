/*
 * Turns VRTK controller events into calls on the BrowserTest component of `mTarget`. Start
 * subscribes to the controller events and binds three delegates to that component. Trigger press
 * and release act as the mouse button, and touchpad touch and axis movement act as a scroll wheel.
 * A touchpad click on the left or right side, pressed and released on the same side, goes back or
 * forward.
 */
using UnityEngine;
using VRTK;
using UnityEngine.UI;

public class Browser_key_test : MonoBehaviour
{
    public GameObject mTarget;  // The cylinder surface object which browser image is drawed on it.
    public delegate void BrowserMouseKeyHandler(bool press);
    private BrowserMouseKeyHandler mMouseKeyHandler = null;
    public delegate void BrowserMouseWheelHandler(bool press, float value);
    private BrowserMouseWheelHandler mWheelHandler = null;
    public delegate void BrowserKeyHandler(int key);
    private BrowserKeyHandler mKeyHandler = null;
    private int touchPadPressVal = 0;

    // Use this for initialization
    void Start()
    {
        // If the component is missing, Start returns before any subscription, so none of the
        // handlers below ever run.
        if (GetComponent<VRTK_ControllerEvents>() == null)
        {
            VRTK_Logger.Error(VRTK_Logger.GetCommonMessage(VRTK_Logger.CommonMessageKeys.REQUIRED_COMPONENT_MISSING_FROM_GAMEOBJECT, "VRTK_ControllerEvents_ListenerExample", "VRTK_ControllerEvents", "the same"));
            return;
        }

        GetComponent<VRTK_ControllerEvents>().TriggerPressed += new ControllerInteractionEventHandler(DoTriggerPressed);
        GetComponent<VRTK_ControllerEvents>().TriggerReleased += new ControllerInteractionEventHandler(DoTriggerReleased);
        GetComponent<VRTK_ControllerEvents>().TouchpadTouchStart += new ControllerInteractionEventHandler(DoTouchpadTouchStart);
        GetComponent<VRTK_ControllerEvents>().TouchpadTouchEnd += new ControllerInteractionEventHandler(DoTouchpadTouchEnd);
        GetComponent<VRTK_ControllerEvents>().TouchpadAxisChanged += new ControllerInteractionEventHandler(DoTouchpadAxisChanged);
        GetComponent<VRTK_ControllerEvents>().TouchpadPressed += new ControllerInteractionEventHandler(DoTouchpadPressed);
        GetComponent<VRTK_ControllerEvents>().TouchpadReleased += new ControllerInteractionEventHandler(DoTouchpadReleased);

        // `mTarget` must carry a BrowserTest; the delegates are bound to that instance's methods.
        BrowserTest browser = mTarget.GetComponent<BrowserTest>();
        mMouseKeyHandler = new BrowserMouseKeyHandler(browser.HandleMouseKeyEvent);
        mWheelHandler = new BrowserMouseWheelHandler(browser.HandleWheelEvent);
        mKeyHandler = new BrowserKeyHandler(browser.HandleKeyEvent);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void DebugLogger(string button, string action, ControllerInteractionEventArgs e)
    {
        VRTK_Logger.Info("Controller button " + button + " has been " + action
                                                + " with a pressure of " + e.buttonPressure
                                                + " / trackpad axis at: " + e.touchpadAxis + " (" + e.touchpadAngle + " degrees)");
    }

    private void DoTriggerPressed(object sender, ControllerInteractionEventArgs e)
    {
        DebugLogger("TRIGGER", "pressed", e);
        mMouseKeyHandler(true);
    }

    private void DoTriggerReleased(object sender, ControllerInteractionEventArgs e)
    {
        DebugLogger("TRIGGER", "released", e);
        mMouseKeyHandler(false);
    }

    private void DoTouchpadTouchStart(object sender, ControllerInteractionEventArgs e)
    {
        // The vertical touchpad axis is the scroll amount; HandleWheelEvent scales it.
        mWheelHandler(true, e.touchpadAxis.y);
    }

    private void DoTouchpadTouchEnd(object sender, ControllerInteractionEventArgs e)
    {
        // Ends scrolling, so Update stops resending the wheel delta.
        mWheelHandler(false, 0.0f);
    }

    private void DoTouchpadAxisChanged(object sender, ControllerInteractionEventArgs e)
    {
        mWheelHandler(true, e.touchpadAxis.y);
    }

    /// <summary>
    /// Records the side where the press started: 1 left, 2 right. A press within 0.5 of the centre
    /// leaves the value unchanged.
    /// </summary>
    private void DoTouchpadPressed(object sender, ControllerInteractionEventArgs e)
    {
        if (e.touchpadAxis.x < -0.5)
        {
            touchPadPressVal = 1;
        }
        else if (e.touchpadAxis.x > 0.5)
        {
            touchPadPressVal = 2;
        }
    }

    private void DoTouchpadReleased(object sender, ControllerInteractionEventArgs e)
    {
        // Stays 0 when the release point is within 0.5 of the centre.
        int key = 0;
        DebugLogger("TOUCHPAD", "released", e);
        if (e.touchpadAxis.x < -0.5)
        {
            key = 1;
        }
        if (e.touchpadAxis.x > 0.5)
        {
            key = 2;
        }
        // check if press and release the same direction
        if (key == touchPadPressVal)
        {
            // Pressed at x -0.8 and released at -0.6 gives 1 (back). Released at 0.2 gives 0,
            // which does not match, so nothing is sent. A centre press and centre release both
            // give 0, and HandleKeyEvent ignores 0.
            mKeyHandler(key);
        }
        // Cleared after every release, so each click needs its own press.
        touchPadPressVal = 0;
    }
}
