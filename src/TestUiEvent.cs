/*
 * Gives a haptic pulse when either VR controller's UI pointer enters this object. Start finds both
 * controllers by name and subscribes one shared handler to both of their pointers. The handler
 * ignores any entry whose pointer is inactive or whose target is another object.
 */
using UnityEngine;
using VrPlayer.Library;
using VRTK;

public class TestUiEvent : MonoBehaviour {
    GameObject rightHand;
    GameObject leftHand;
    // Use this for initialization
    void Start () {
        rightHand = GameObject.Find("RightController");
        VRTK_UIPointer uiPointerRight = rightHand.GetComponent<VRTK_UIPointer>();
        uiPointerRight.UIPointerElementEnter += new UIPointerEventHandler(OnUIPointerElementEnter);

        leftHand = GameObject.Find("LeftController");
        VRTK_UIPointer uiPointerLeft = leftHand.GetComponent<VRTK_UIPointer>();
        uiPointerLeft.UIPointerElementEnter += new UIPointerEventHandler(OnUIPointerElementEnter);
    }

    void OnUIPointerElementEnter(object sender, UIPointerEventArgs e)
    {
        GameObject hand = ((Component)sender).gameObject;
        if(e.isActive && e.currentTarget.Equals(this.gameObject))
        {
            LogManager.Debug("----- OnUIPointerElementEnter sender  " + hand);
            // Full strength 1f, sent to the controller given in the event rather than to a fixed
            // hand.
            VRTK_ControllerHaptics.TriggerHapticPulse(e.controllerReference, 1f);
        }
    }
}
