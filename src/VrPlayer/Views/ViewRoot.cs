/*
 * Routes the headset back key and controller input to the player's menus through one component per
 * scene. Each frame Update runs the back key through a press-timing state machine. A completed
 * short press opens the platform quit prompt when no menu view or only the main menu is on top of
 * the context stack; otherwise it asks the top view to go back. Controller menu presses, clicks
 * outside a panel and item clicks go to the top view's callbacks. Touchpad presses become
 * direction events only during playback, and a repeating timer shows the pointer exactly while a
 * collected view or canvas is active.
 */
namespace VrPlayer.Views
{
    using MoleMole;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using VrPlayer.Library;
    using VrPlayer.PlayController;
    using VrPlayer.Input;
    using VrPlayer.Output;
    using VRTK;

    public class ViewRoot : MonoBehaviour
    {
        /// <summary>
        /// Which action to run on a single short press
        /// </summary>
        public enum eHandler
        {
            /// <summary> A public method to call to show the Quit panel.</summary>
            ShowConfirmQuit,

            /// <summary>Goes back 1 level using a scene stack.</summary>
            RetreatOneLevel
        };
        private const string playPanelStr = "UGUI_PlayerController";
        private const string mainMenuStr = "UGUI_MainMenu";
        private const string browserPanelStr = "UGUI_BrowserPanel";
        private const string worldKeyboardStr = "WorldKeyboard";
        /// <summary>
        /// What action to take if a single short press happens and nothing else is queued up.
        /// </summary>
        [Tooltip("What is the action to do if a single short press happens and nothing else queued up.")]
        [SerializeField] private eHandler shortPressHandler;
        /// If an OnShortPress callback is registered, it will have priority over all other settings.
        public System.Func<bool> OnShortPress;

        /// <summary> The current key we are checking for</summary>
        private KeyCode keyCode = KeyCode.Escape;

        /// <summary>
        /// downCount and upCount count key-down and key-up edges within one press sequence, and
        /// initialDownTime is the real time of the first down edge, or -1 when no sequence is
        /// running. ResetAndSendAction always clears all three together.
        /// </summary>
        private int downCount;
        private int upCount;
        /// <summary>
        /// Windows in seconds, measured from the first down edge: releases before 0.25 can form a
        /// double tap, releases between 0.25 and 0.75 form a short press, and anything past 0.75
        /// cancels the sequence. Because doubleTapDelay equals shortPressDelay, an elapsed time of
        /// exactly 0.25 matches neither window and is resolved on a later frame.
        /// </summary>
        private float doubleTapDelay = 0.25f;
        private float shortPressDelay = 0.25f;
        private float longPressDelay = 0.75f;
        private float initialDownTime = -1f;

        /// <summary>
        /// Set by the first Awake; any later ViewRoot removes its own component and leaves this
        /// reference unchanged.
        /// </summary>
        [SerializeField] public static ViewRoot instance = null;
        private static ContextManager _contextInstance = null;
        /// <summary>
        /// Static, so it is shared by every ViewRoot. Awake pushes the active scene name, and
        /// RetreatOneLevel pops only while more than one entry remains.
        /// </summary>
        private static Stack<string> sceneStack = new Stack<string>();

        /// <summary>
        /// Evaluated on every access, so each read reflects the current top of the context stack
        /// rather than a cached view.
        /// </summary>
        private UGUI_BaseView curUI
        {
            get { return GetCurrentUI(); }
        }

        private enum eBackButtonAction
        {
            NONE,
            DOUBLE_TAP,
            SHORT_PRESS,
        }

        /// <summary>
        /// Created lazily on first access: the UIManager and ContextManager singletons are created,
        /// and the ContextManager instance is cached for all later calls.
        /// </summary>
        private static ContextManager contextInstance
        {
            get
            {
                if (_contextInstance == null)
                {
                    Singleton<UIManager>.Create();
                    Singleton<MoleMole.ContextManager>.Create();

                    _contextInstance = Singleton<MoleMole.ContextManager>.Instance;
                }

                return _contextInstance;
            }
        }

        public void Awake()
        {
            //Only one instance.
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                // Destroy(this) removes only this component and leaves its GameObject in place;
                // returning here skips all of the registration below.
                Destroy(this);
                LogManager.Error("ViewRoot has already been init ");
                return;
            }
            // Installs the scene-stack retreat as the short-press callback only when
            // RetreatOneLevel is selected and no callback has been assigned.
            if( shortPressHandler == eHandler.RetreatOneLevel && this.OnShortPress == null)
                this.OnShortPress = RetreatOneLevel;
            // Without a headset the component disables itself before it pushes the scene or
            // subscribes to input. Because this happens in Awake, OnEnable does not run and the
            // pointer timer never starts.
            if (!OVRManager.isHmdPresent)
            {
                enabled = false;
                return;
            }
            string sceneName = SceneManager.GetActiveScene().name;
            sceneStack.Push(sceneName);

            InputCommon.RegisterTouchPressedEvent(OnTouchpadPressed);
            InputCommon.RegisterTouchReleasedEvent(OnTouchpadReleased);
            InputCommon.RegisterClickEvent(OnClickOutOfUIHandler);
            InputCommon.RegisterMenuEvent(OnMenuShortPressed, false);
            InputCommon.RegisterMenuEvent(OnMenuLongPressed, true);
            // Both lists include inactive children but are collected only once here, so views or
            // canvases added under this object later are not seen by UiDisplayed or
            // AutoHideHeadPointer.
            GetComponentsInChildren(true, viewUis);
            GetComponentsInChildren(true, UiCanvases);

        }

        void OnDestroy()
        {
            // Removes the same five handlers that Awake registered, so the input layer stops
            // calling into this component.
            InputCommon.UnRegisterTouchPressedEvent(OnTouchpadPressed);
            InputCommon.UnRegisterTouchReleasedEvent(OnTouchpadReleased);
            InputCommon.UnRegisterClickEvent(OnClickOutOfUIHandler);
            InputCommon.UnRegisterMenuEvent(OnMenuShortPressed, false);
            InputCommon.UnRegisterMenuEvent(OnMenuLongPressed, true);
            viewUis.Clear();
            UiCanvases.Clear();
        }

        private void OnEnable()
        {
            // The method is looked up by its string name, so renaming PointerRenderProccess stops
            // the 0.2-second refresh with no compile error. OnDisable cancels the repeat.
            InvokeRepeating("PointerRenderProccess", 0.0f, 0.2f);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        public static void StartMenu()
        {
            contextInstance.SetHeader(new UGUI_MainMenuContext());
        }

        private bool IsBackToOculusMenu()
        {
            // True when no UGUI view is on top or the main menu is on top. In that case a short
            // press leaves the app flow instead of backing out of a menu.
            return curUI == null || curUI.name.Equals(mainMenuStr);
        }

        private eBackButtonAction ResetAndSendAction(eBackButtonAction action)
        {
            print("ResetAndSendAction( " + action + " );");
            downCount = 0;
            upCount = 0;
            initialDownTime = -1;
            return action;
        }

        /// <summary>
        /// Called once per frame; it returns SHORT_PRESS or DOUBLE_TAP only on the frame a sequence
        /// completes, and NONE otherwise. Example: a key down at t and released at t+0.4 gives
        /// counts 1 and 1 with 0.4 inside 0.25 to 0.75, so SHORT_PRESS. A quick tap released at
        /// t+0.1 first waits in the double-tap window. If no second tap follows, a later frame
        /// still sees counts 1 and 1 after 0.25 has passed and also reports SHORT_PRESS.
        /// </summary>
        private eBackButtonAction HandleBackButtonState()
        {
            if (Input.GetKeyDown(keyCode))
            {
                downCount++;
                if (downCount == 1)
                {
                    initialDownTime = Time.realtimeSinceStartup;
                }
            }
            else if (downCount > 0)
            {
                // While the key is held, downCount is kept ahead of upCount so that the eventual
                // release is counted. Holding past 0.75 seconds cancels the whole sequence.
                if (Input.GetKey(keyCode))
                {
                    //They also hold it which is a different action.
                    //Add any more repeatedly holding to the upCount so that it runs the hold
                    if (downCount <= upCount)
                    {
                        downCount++;
                    }

                    float heldDownTime = Time.realtimeSinceStartup - initialDownTime;
                    if (heldDownTime > longPressDelay)
                    {
                        //Held for too long
                        return ResetAndSendAction(eBackButtonAction.NONE);
                    }
                }
                else
                {
                    // initialDownTime is -1 after a reset, so frames with the key up and no
                    // sequence running fall through to NONE.
                    bool inPressTime = initialDownTime >= 0;
                    if (inPressTime)
                    {
                        // upCount never exceeds downCount, so the idle frames after a release do
                        // not keep raising it.
                        if (upCount < downCount)
                        {
                            //Allows for some sloppiness in non-symetrical dual key press (not pressing same ones at same time).
                            upCount++;
                        }

                        float upDiff = Time.realtimeSinceStartup - initialDownTime;
                        if (upDiff < doubleTapDelay)
                        {//Double tap zone
                            // Example: down at t, up at t+0.08, down again at t+0.15 and up at
                            // t+0.2 gives counts 2 and 2 with 0.2 below 0.25, so a double tap is
                            // reported.
                            if (downCount == 2 && upCount == 2)
                            {
                                //double tap
                                return ResetAndSendAction(eBackButtonAction.DOUBLE_TAP);
                            }
                        }
                        else if (upDiff > shortPressDelay && upDiff < longPressDelay)
                        {//Short press
                            if (downCount == 1 && upCount == 1)
                            {
                                //short press
                                return ResetAndSendAction(eBackButtonAction.SHORT_PRESS);
                            }
                        }
                        else if (upDiff > longPressDelay)
                        {// Too long a press.  Reset as fail
                            return ResetAndSendAction(eBackButtonAction.NONE);
                        }
                    }
                }
            }
            return eBackButtonAction.NONE;
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                // On resume, all input axes and key states are reset so that a key held when the
                // app paused is not read as still pressed.
                Input.ResetInputAxes();
            }
        }

        private void ShowConfirmQuitMenu()
        {
            Debug.Log("[PlatformUI-ConfirmQuit] Showing @ " + Time.time);
            OVRManager.PlatformUIConfirmQuit();
        }

        /// <summary>Go one level back on the scene stack.  Or if no scene to go back to then allow to show quit menu. </summary>
        /// <returns>
        /// Returns True when there are no more screens so it should show Quit Menu
        /// Returns false when show scene was loaded  So it should not start showing quit
        /// </returns>
        private static bool RetreatOneLevel()
        {
            // Pops the current scene and loads the one under it, whose ViewRoot pushes it again in
            // Awake. Returning true with one or zero entries lets Update show the quit prompt.
            if (sceneStack.Count > 1)
            {
                sceneStack.Pop();
                string whereToGo = sceneStack.Pop();
                SceneManager.LoadSceneAsync(whereToGo);
                return false;
            }
            return true;
        }

        private void Update()
        {
            eBackButtonAction action = HandleBackButtonState();
            //HandleBackButtonState() use to decide single or double tap only as there is no Two finger tap, 
            //but then, you still want to check for Long Press to avoid running two things at the same time.
            switch (action)
            {
                case eBackButtonAction.SHORT_PRESS:
                    if (IsBackToOculusMenu())
                    {
                        // When a callback is set, the quit prompt opens only if it returns true.
                        // RetreatOneLevel returns false after starting a scene load, so the prompt
                        // is skipped then.
                        if(this.OnShortPress == null || this.OnShortPress())
                            ShowConfirmQuitMenu();
                    }
                    else
                    {
                        LogManager.Info("Go back to prev menu");
                        SoundEffectManager.Play();
                        // Inside a sub menu the press plays the sound and asks the top view to go
                        // back, the same path a short press of the controller menu button takes.
                        UIResume();
                    }
                    break;
                default:
                    break;
            }
        }

        private static UGUI_BaseView GetCurrentUI()
        {
            BaseView baseView = contextInstance.Peek();

            // Returns null both for an empty stack and for a top view that is not a UGUI_BaseView,
            // so callers treat both cases as having no current UI.
            if (baseView != null)
            {
                if ((baseView as UGUI_BaseView) != null)
                {
                    return baseView as UGUI_BaseView;
                }
                else
                    return null;
            }
            else
            {
                return null;
            }
        }

        public static string GetCurrentUiName()
        {
            UGUI_BaseView baseView_UGUI = GetCurrentUI();
            if (baseView_UGUI != null)
            {
                return GetCurrentUI().name;
            }
            return string.Empty;
        }

        public void OnMenuLongPressed(object sender, ControllerInteractionEventArgs e)
        {
            LogManager.Debug("When the menu button of controller is be long pressed, It will be callback");
            Header();
        }

        public void Header()
        {
            if (curUI != null)
            {
                curUI.HeaderCallBack();
            }
            else
            {
                LogManager.Error("No ui on list ");
            }
        }

        public void OnMenuShortPressed(object sender, ControllerInteractionEventArgs e)
        {
            LogManager.Debug("The menu button of controller is be short pressed");
            UIResume();
        }

        /// <summary>
        /// Go to back ui
        /// </summary>
        public void UIResume()
        {
            if (curUI != null)
            {
                curUI.BackCallBack();
            }
            else
            {

                LogManager.Warn("No ui on list ");
            }
        }

        /// <summary>
        /// Counts a target as part of the seat when its name starts with "chair" or is armrest_L,
        /// armrest_R or seat. A null or destroyed Transform converts to false through Unity's
        /// object bool operator, which gives false.
        /// </summary>
        private bool hoverChair(Transform target)
        {
            bool isChair = false;
            string targetName = string.Empty;
            if (!!target)
            {
                targetName = target.name;
                if (targetName.StartsWith("chair") || targetName.Equals("armrest_L") || targetName.Equals("armrest_R") || targetName.Equals("seat"))
                    isChair = true;
            }

            return isChair;

        }

        /// <summary>
        /// Close UI on UI scene when user click out of it
        /// </summary>
        private void OnClickOutOfUIHandler(object sender, ControllerInteractionEventArgs e)
        {
            // Only the play panel and the main menu react to outside clicks; any other top view,
            // or none at all, ignores them.
            UGUI_BaseView baseView_UGUI = GetCurrentUI();
            if (baseView_UGUI != null)
            {
                if (baseView_UGUI.name.Equals(playPanelStr))
                {
                    // The sender must be a VRTK_ControllerEvents with a
                    // VRTK_StraightPointerRenderer on the same object, because the pointer's hit
                    // decides where the click landed.
                    RaycastHit hit = (sender as VRTK_ControllerEvents).GetComponent<VRTK_StraightPointerRenderer>().GetDestinationHit();
                    // A click that hits nothing, or hits anything other than the seat parts,
                    // triggers LoopCallBack; clicks on the seat do not trigger the view.
                    if (hit.transform == null || !hoverChair(hit.transform))
                    {
                        LogManager.Debug("OnClickOutOfUIHandler LoopCallBack enter ");
                        if (curUI != null)
                        {
                            curUI.LoopCallBack();
                        }
                        else
                        {
                            LogManager.Error(" ----- No UI on list ");
                        }
                    }
                }
                else if (baseView_UGUI.name.Equals(mainMenuStr))
                {
                    LogManager.Debug("OnClickOutOfUIHandler LoopCallBack enter ");
                    // On the main menu the click counts only when the pointer of the sending
                    // controller, looked up by that controller's name, is active.
                    if (PointerController.IsActivation((sender as VRTK_ControllerEvents).name))
                    {
                        if (curUI != null)
                        {
                            curUI.LoopCallBack();
                        }
                        else
                        {
                            LogManager.Error(" ----- No UI on list ");
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Click Movie item to play movie or enter sub menu
        /// </summary>
        /// <param name="context"> Push This context into stack </param>
        public void OnClickUi(BaseContext context)
        {
            if (curUI != null)
            {
                // Hands the clicked item's context to the top view, and that view decides what to
                // do with it.
                curUI.NextCallBack(context);
            }
            else
            {
                LogManager.Error("----- No ui on list ");
            }

        }

        /// <summary>
        /// These events are invoked from OnTouchpadPressed and OnTouchpadReleased only while
        /// playback is started or paused.
        /// </summary>
        public ViewButtonEvent touchpadUpPressedEvent = new ViewButtonEvent();
        public ViewButtonEvent touchpadDownPressedEvent = new ViewButtonEvent();
        public ViewButtonEvent touchpadLeftPressedEvent = new ViewButtonEvent();
        public ViewButtonEvent touchpadRightPressedEvent = new ViewButtonEvent();
        public ViewButtonEvent touchpadReleasedEvent = new ViewButtonEvent();

        private void OnTouchpadPressed(object sender, ControllerInteractionEventArgs args) {
            // PlayControl.instance must exist whenever the touchpad is used, because its status is
            // read before any other check.
            PlayerControllerStatus curStatus = PlayControl.instance.GetCurrentStatus();
            if (curStatus == PlayerControllerStatus.STARTED || curStatus == PlayerControllerStatus.PAUSED) {
                float angle = args.touchpadAngle;
                // The angle is reduced modulo 360 and split into 90-degree sectors: 45 to 135 is
                // right, 135 to 225 is down, 225 to 315 is left, and everything else is up.
                // Example: 370 becomes 10 and maps to up; a negative angle keeps its sign under %
                // and also lands in up.
                angle = angle % 360;
                if (angle >= 45 && angle < 135) {
                    touchpadRightPressedEvent.Invoke();
                } else if (angle >= 135 && angle < 225) {
                    touchpadDownPressedEvent.Invoke();
                } else if (angle >= 225 && angle < 315) {
                    touchpadLeftPressedEvent.Invoke();
                } else {
                    touchpadUpPressedEvent.Invoke();
                }
            }
        }

        private void OnTouchpadReleased(object sender, ControllerInteractionEventArgs args) {
            PlayerControllerStatus curStatus = PlayControl.instance.GetCurrentStatus();
            if (curStatus == PlayerControllerStatus.STARTED || curStatus == PlayerControllerStatus.PAUSED) {
                touchpadReleasedEvent.Invoke();
            }
        }

        private List<UGUI_BaseView> viewUis = new List<UGUI_BaseView>();
        private List<VRTK_UICanvas> UiCanvases = new List<VRTK_UICanvas>();

        public bool UiDisplayed() {
            // True when any collected view or VRTK canvas is active in the hierarchy and enabled.
            if ((viewUis != null && viewUis.Exists(target => target.isActiveAndEnabled)) ||
                (UiCanvases != null && UiCanvases.Exists(target => target.isActiveAndEnabled))) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Head-pointer auto-hide is on only while the browser panel is active and the world
        /// keyboard canvas exists but is inactive. If either list lacks that object, auto-hide
        /// stays off.
        /// </summary>
        private bool AutoHideHeadPointer() {
            bool existBrowser = viewUis != null && viewUis.Exists(target => target.name.Equals(browserPanelStr) && target.isActiveAndEnabled);
            bool hideKeyboard = UiCanvases != null && UiCanvases.Exists(item => item.name.Equals(worldKeyboardStr) && (!item.isActiveAndEnabled));
            return existBrowser && hideKeyboard;
        }

        private void PointerRenderProccess() {
            bool curUiState = UiDisplayed();
            bool controllerActivation = PointerController.IsActivation();
            PointerController.EnableHeadPointerAutoHide(AutoHideHeadPointer());
            // Acts only when the pointer state disagrees with whether any UI is shown, so the
            // 0.2-second loop never re-applies a state the pointer already has.
            if (curUiState != controllerActivation) {
                if (curUiState) {
                    PointerController.ActivationPointer();
                } else {
                    PointerController.DeactivationPointer();
                }
            }

        }

    }
}
