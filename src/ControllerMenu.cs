/*
 * Swaps the Image on this object between the pressed and normal sprites as the parent VRTK
 * controller's second button goes down and up, tinting it pressedColor while held and white
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

using VRTK;

public class ControllerMenu : MonoBehaviour
{
    public Sprite pressed;
    public Sprite normal;
    public Color pressedColor = new Color(200.0f/255, 200.0f/255, 1.0f, 1.0f);

    VRTK_ControllerEvents events;
    Image target;

    void Awake()
    {
        // Awake runs before OnEnable, so the events are found before subscribing; if none is found
        // an error is logged and the handlers never attach.
        events = GetComponentInParent<VRTK_ControllerEvents>();
        if (events == null)
        {
            VrPlayer.Library.LogManager.Error("ControllerMenu events equal  null");
        }

        target = GetComponent<Image>();
        if (target == null)
        {
            // Adds an Image when none exists, so the handlers have something to draw on.
            target = gameObject.AddComponent<Image>();
        }

    }

    void OnEnable()
    {
        if (events != null)
        {
            events.ButtonTwoPressed += new ControllerInteractionEventHandler(MenuPressedHandler);
            events.ButtonTwoReleased += new ControllerInteractionEventHandler(MenuReleasedHandler);
        }

    }

    void OnDisable()
    {
        if (events != null)
        {
            // Removing a newly built delegate works because delegates compare equal by target and
            // method.
            events.ButtonTwoPressed -= new ControllerInteractionEventHandler(MenuPressedHandler);
            events.ButtonTwoReleased -= new ControllerInteractionEventHandler(MenuReleasedHandler);
        }
    }

    public void MenuPressedHandler(object sender, ControllerInteractionEventArgs e)
    {
        if (target != null)
        {
            target.sprite = pressed;
            target.color = pressedColor;
        }
    }

    public void MenuReleasedHandler(object sender, ControllerInteractionEventArgs e)
    {
        if (target != null)
        {
            target.sprite = normal;
            target.color = Color.white;
        }
    }
}
