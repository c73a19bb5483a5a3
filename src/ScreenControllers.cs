/*
 * Shows the screen drag, zoom and reset handles while this component is enabled, and hides them
 * again after a period with no interaction. Awake gathers the handles under screenControllers,
 * including inactive ones, and switches them off. OnEnable turns them on, puts PlayControl into 2D
 * transform mode, lights the background and starts the WaitTimeUp countdown. OnDisable turns the
 * handles and 2D mode off and stops the countdown. When the countdown expires and the reset
 * confirmation box is not showing, the countdown calls ViewRoot.instance.UIResume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.Drag;
using VrPlayer.Library;
using VrPlayer.PlayController;
using VrPlayer.Views;

public class ScreenControllers : MonoBehaviour
{
    ScreenMode m_ScreenMode { get { return PlayControl.instance.GetScreenMode(); } }
    public GameObject screenControllers;
    List<DistanceController> distanceDraggers;
    List<ResetController> resetDraggers;
    List<Drag2DObject> moveDraggers;
    List<Zoom2DObject> zoomDraggers;
    List<Drag3DObject> worldDraggers;
    CinemaSeatTeleport m_CinemaSeatTeleport;
    /// <summary>
    /// Milliseconds per countdown step, matching the 0.1 second wait used in WaitTimeUp.
    /// </summary>
    private float delta = 100;
    const string resetStr = "ResetConfirmationBox";
    Transform resetTargetTransform;
    /// <summary>
    /// 多久控制输入控件消失(毫秒级)
    /// </summary>
    public float DisplayDuring = 5000;
    private void Awake()
    {
        Transform drags = screenControllers.transform;
        // Find only searches direct children of this object, not children of screenControllers.
        resetTargetTransform = transform.Find(resetStr);
        if (resetTargetTransform == null) {
            LogManager.Error("resetTargetTransform == null");
        }
        distanceDraggers = GetChild<DistanceController>(drags);
        resetDraggers = GetChild<ResetController>(drags);
        moveDraggers = GetChild<Drag2DObject>(drags);
        zoomDraggers = GetChild<Zoom2DObject>(drags);
        worldDraggers = GetChild<Drag3DObject>(drags);
        m_CinemaSeatTeleport = drags.GetComponentInChildren<CinemaSeatTeleport>(true);
        SetDragController(false);
    }
    List<T> GetChild<T>(Transform root){
        List<T> components = new List<T>();
        root.GetComponentsInChildren(true, components);
        return components;
    }
    void SetDragController(bool enable)
    {
        foreach (var drag in distanceDraggers) { drag.gameObject.SetActive(enable); }
        foreach (var drag in resetDraggers) { drag.gameObject.SetActive(enable); }
        foreach (var drag in moveDraggers) { drag.gameObject.SetActive(enable); }
        foreach (var drag in zoomDraggers) { drag.gameObject.SetActive(enable); }
        // World draggers are toggled as components rather than through their GameObject, so their
        // objects stay active.
        foreach (var drag in worldDraggers) { drag.enabled = enable; }
        if (m_CinemaSeatTeleport) { m_CinemaSeatTeleport.enabled = enable; }
    }
    private void OnEnable()
    {
        SetDragController(true);
        StartCoroutine("WaitTimeUp");
        PlayControl.instance.Transform2D(true);
        BackgroundSwitch.SetLightStatus(true);
    }
    private void OnDisable()
    {
        SetDragController(false);
        StopAllCoroutines();
        PlayControl.instance.Transform2D(false);
    }
    IEnumerator WaitTimeUp()
    {
        // With the defaults, 5000 / 100 gives 50 steps of 0.1 seconds, so about five idle seconds
        // pass before the UI resumes.
        int count = Mathf.FloorToInt(DisplayDuring / delta);
        int index = 0;
        float during = 0.1f;
        while (true) {
            // && binds tighter than ||. In cinema mode, hovering a seat restarts the count. In
            // other modes, a drag in progress or a pointer over a handle restarts it.
            if (m_ScreenMode == ScreenMode.CINEMA && m_CinemaSeatTeleport && m_CinemaSeatTeleport.hoverChair || m_ScreenMode != ScreenMode.CINEMA && (DragController.useOperate || DragController.pointerEnter)) {
                index = 0;
            }
            if (index++ < count) {
                yield return new WaitForSeconds(during);
            }
            else if (resetTargetTransform && !resetTargetTransform.gameObject.activeSelf)  {
                break;
            }
            else {
                yield return new WaitForSeconds(during);
            }
        }
        ViewRoot.instance.UIResume();
    }
}
