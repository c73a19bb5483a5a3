/*
 * Forwards pointer hover over a child element to the ProgressTouch on controller, so the progress
 * bar stays shown while the pointer is over that child; controller must carry a ProgressTouch by
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VrPlayer.UGUI;

public class NotifyParent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject controller;

    ProgressTouch touchScript;

    void Start()
    {
        touchScript = controller.GetComponent<ProgressTouch>();
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        touchScript.hoverChild = true;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        touchScript.hoverChild = false;
    }
}
