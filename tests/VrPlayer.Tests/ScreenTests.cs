// Tests of the screens: drag, push and pull, zoom, 3D grab, reset, the saved layout, followers, the cinema and the
// screen-drag view.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using VRTK;
using VrPlayer.Browser;
using VrPlayer.DatabaseHelper;
using VrPlayer.Drag;
using VrPlayer.Example;
using VrPlayer.Front;
using VrPlayer.PlayController;
using VrPlayer.Views;
using Xunit;
using Db = VrPlayer.DatabaseHelper.DatabaseHelper;

namespace VrPlayer.Tests
{
    public class ScreenTests : TestScene
    {
        // A later start (the database exists: the main menu is on top) with the flat screen shown.
        public ScreenTests() : base(false)
        {
            LaterStart();
            DragController.useOperate = DragController.pointerEnter = false;
            Build();
            Frames(10);
            PlayControl.instance.SetScreenMode(ScreenMode.PLANE);
            BrowserControl.instance.Hide();
        }

        // The browser screen instead of the player's.
        private static void ShowBrowser()
        {
            PlayControl.instance.CloseAllPlayScreen();
            BrowserControl.instance.Show();
        }

        private static Transform Part(GameObject controller, string path = "MainScreen")
        {
            return controller.transform.Find(path);
        }

        // The screen-drag view on top (what the player's and the browser's "Drag" buttons do).
        private static void OpenDragView()
        {
            ViewRoot.instance.OnClickUi(new UGUI_ScreenDragContext());
            Frames(2);
        }

        // A pointer at screen point (x, y): without an event camera its ray runs along +z from (x, y, -100).
        private static PointerEventData Pointer(float x, float y)
        {
            return new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = new Vector2(x, y) };
        }

        // Begin, drag through each point, end, on the handle at path of the controller.
        private static void Drag(GameObject controller, string path, params Vector2[] points)
        {
            GameObject handle = Part(controller, path).gameObject;
            PointerEventData data = Pointer(points[0].x, points[0].y);
            Send(handle, ExecuteEvents.beginDragHandler, data);
            foreach (Vector2 point in points)
            {
                data.position = point;
                Send(handle, ExecuteEvents.dragHandler, data);
            }
            Send(handle, ExecuteEvents.endDragHandler, data);
            Frames(7);    // the message box shows its text on its 0.1 s beat
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + " got " + actual);
        }

        [Fact]
        public void DragMovesScreenInItsPlaneWithItsHandlesAndRefusesOutOfRange()
        {
            OpenDragView();
            Transform screen = Part(SceneBuilder.PanelScreen), reference = Part(SceneBuilder.PanelScreen, "Reference");
            Assert.True(Part(SceneBuilder.PanelScreen, "Move").gameObject.activeInHierarchy);

            Drag(SceneBuilder.PanelScreen, "Move", new Vector2(1, 3), new Vector2(3, 4));
            Near(new Vector3(3, 1.4f, 10), screen.position);
            Near(new Vector3(3, 1.4f, 10), reference.position);
            Near(new Vector3(-1.2f, -1, 10), Part(SceneBuilder.PanelScreen, "Zoom").position);
            Assert.Equal(SceneBuilder.PanelScreen.transform, screen.parent);

            Drag(SceneBuilder.PanelScreen, "Move", new Vector2(30, 4));
            Near(new Vector3(3, 1.4f, 10), screen.position);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.borderPrompt, Message.text);
        }

        [Fact]
        public void PushAndPullMoveScreenAlongItsNormalWithinRange()
        {
            OpenDragView();
            VRTK_ControllerEvents trigger = SceneBuilder.RightController.GetComponent<VRTK_ControllerEvents>();
            trigger.OnTriggerPressed(new ControllerInteractionEventArgs());
            Transform hand = SceneBuilder.RightController.transform, screen = Part(SceneBuilder.PanelScreen);
            GameObject handle = Part(SceneBuilder.PanelScreen, "Distance").gameObject;
            foreach (float reach in new[] { 0.5f, -1.8f })    // 5 units per unit of reach: away to 12.5, then nearer than 4
            {
                PointerEventData data = Pointer(0, 0);
                Send(handle, ExecuteEvents.beginDragHandler, data);
                hand.position += hand.forward * reach;
                Send(handle, ExecuteEvents.dragHandler, data);
                Send(handle, ExecuteEvents.endDragHandler, data);
                hand.position = Vector3.zero;
                Frames(7);
                Near(new Vector3(0, 0, 12.5f), screen.position);
                Near(new Vector3(0, -2.6f, 12.5f), handle.transform.position);
            }
            Assert.Equal(MenuOptionString.m_CurrentLanguage.borderPrompt, Message.text);
        }

        // A zoom handle drawn out to 1.5 times the half width scales the screen and carries the handles; too far only
        // prompts. Flat screens (Zoom2DObject) and the browser (ZoomBrowser) have their own bounds.
        [Theory]
        [InlineData("PanelScreenController", 3.84f, 480f, 270f, 1f)]
        [InlineData("BrowserScreenController", 3f, 1f, 1f, 1f)]
        public void ZoomScalesScreenAndCarriesHandles(string name, float halfWidth, float sx, float sy, float sz)
        {
            if (name.StartsWith("Browser"))
            {
                ShowBrowser();
            }
            OpenDragView();
            GameObject controller = SceneBuilder.Environment.transform.Find(name).gameObject;
            Transform screen = Part(controller), zoom = Part(controller, "Zoom");
            Vector3 start = zoom.position, center = screen.position;
            Drag(controller, "Zoom", new Vector2(start.x, start.y), new Vector2(-1.5f * halfWidth, start.y));
            Near(new Vector3(1.5f * sx, 1.5f * sy, name.StartsWith("Panel") ? sz : 1.5f * sz), screen.localScale);
            Near(center + (start - center) * 1.5f, zoom.position);
            Assert.Equal(string.Empty, Message.text);

            Drag(controller, "Zoom", new Vector2(-1.5f * halfWidth, start.y), new Vector2(-3f * halfWidth, start.y));
            Assert.Equal(1.5f * sx, screen.localScale.x, 3);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.borderPrompt, Message.text);
        }

        // The browser screen grabbed by a pointer turns with it about the pointer and carries the other screens, which
        // keep their height and tilt; a grab that brings it nearer than 4 units to the head only prompts.
        [Fact]
        public void GrabbingBrowserScreenCarriesTheOthers()
        {
            ShowBrowser();
            OpenDragView();
            GameObject pointer = new GameObject("UIPointerCamera", typeof(Camera));
            PointerEventData data = Pointer(0, 0);
            data.pointerPressRaycast = new RaycastResult { module = pointer.AddComponent<CameraRaycaster>() };
            GameObject browser = Part(SceneBuilder.BrowserScreen).gameObject;
            Send(browser, ExecuteEvents.beginDragHandler, data);
            pointer.transform.rotation = Quaternion.Euler(0, 20, 0);
            Send(browser, ExecuteEvents.dragHandler, data);
            Send(browser, ExecuteEvents.endDragHandler, data);
            float sin = Mathf.Sin(20 * Mathf.Deg2Rad), cos = Mathf.Cos(20 * Mathf.Deg2Rad);
            Near(new Vector3(8 * sin, 0, 8 * cos), browser.transform.position);
            Near(new Vector3(10 * sin, 0, 10 * cos), SceneBuilder.PanelScreen.transform.position);
            Assert.Equal(200f, SceneBuilder.PanelScreen.transform.eulerAngles.y, 2);
            Assert.Equal(SceneBuilder.Environment.transform, SceneBuilder.PanelScreen.transform.parent);
            Near(browser.transform.position, Part(SceneBuilder.BrowserScreen, "Reference").position);

            Send(browser, ExecuteEvents.beginDragHandler, data);
            pointer.transform.position = new Vector3(0, 0, -5);
            Send(browser, ExecuteEvents.dragHandler, data);
            Send(browser, ExecuteEvents.endDragHandler, data);
            Frames(7);
            Near(new Vector3(8 * sin, 0, 8 * cos), browser.transform.position);
            Assert.Equal(MenuOptionString.m_CurrentLanguage.borderPrompt, Message.text);
        }

        private class CameraRaycaster : BaseRaycaster
        {
            public override Camera eventCamera
            {
                get { return GetComponent<Camera>(); }
            }

            public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
            {
            }
        }

        // The reset handle asks first; "no" leaves the screens, "yes" puts every screen, scale and handle back.
        [Fact]
        public void ResetPutsScreensBackAfterConfirmation()
        {
            OpenDragView();
            Transform screen = Part(SceneBuilder.PanelScreen), zoom = Part(SceneBuilder.PanelScreen, "Zoom");
            Drag(SceneBuilder.PanelScreen, "Move", new Vector2(0, 2.6f), new Vector2(2, 3.6f));
            Drag(SceneBuilder.PanelScreen, "Zoom", new Vector2(-2.2f, -1.4f), new Vector2(-3.76f, -1.4f));
            Assert.Equal(720f, screen.localScale.x, 2);
            foreach (string answer in new[] { "Negative", "Definite" })
            {
                Send(Part(SceneBuilder.PanelScreen, "Reset").gameObject, ExecuteEvents.pointerDownHandler, Pointer(0, 0));
                Assert.True(SceneBuilder.ResetConfirmationBox.activeInHierarchy);
                Send(SceneBuilder.ResetConfirmationBox.transform.Find(answer).gameObject, ExecuteEvents.pointerUpHandler, Pointer(0, 0));
                Frames(1);
                Assert.False(SceneBuilder.ResetConfirmationBox.activeSelf);
            }
            Near(new Vector3(0, 0, 10), screen.position);
            Near(new Vector3(480, 270, 1), screen.localScale);
            Near(new Vector3(-4.2f, -2.4f, 10), zoom.position);
            Near(new Vector3(0, 0, 10), Part(SceneBuilder.PanelScreen, "Reference").position);
        }

        // The layout (each Reference's pose, each MainScreen's scale) is saved when the program pauses and put back at
        // the next start; a saved pose nearer than 4 units to the head is not.
        [Fact]
        public void LayoutIsSavedAndRestoredAtNextStart()
        {
            OpenDragView();
            Drag(SceneBuilder.PanelScreen, "Move", new Vector2(0, 2.6f), new Vector2(3.25f, 4));
            Drag(SceneBuilder.PanelScreen, "Zoom", new Vector2(-0.95f, -1), new Vector2(-2.51f, -1));
            EngineHost.SendApplicationPause(true);
            UserSettingRecord record = Db.UserSetting_GetFirstRecord();
            const string saved = "(3.250, 1.400, 10.000),(0.000, 180.000, 0.000),(0.000, 0.000, 10.000),";
            Assert.StartsWith(saved, record.ScreenPosInfo);
            Assert.StartsWith("(720.000, 405.000, 1.000),(1.000, 1.000, 1.000),", record.ScreenSizeInfo);
            record.ScreenPosInfo = record.ScreenPosInfo.Replace(saved, "(3.250, 1.400, 10.000),(0.000, 180.000, 0.000),(0.000, 0.000, 2.000),");
            Db.UserSetting_UpdateRecord(record);    // the curve's pose made too near

            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");    // the next start on a device set to German
            try
            {
                Restart();
                Frames(3);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Near(new Vector3(3.25f, 1.4f, 10), SceneBuilder.PanelScreen.transform.position);
            Near(new Vector3(720, 405, 1), Part(SceneBuilder.PanelScreen).localScale);
            Near(new Vector3(-3.05f, -2.2f, 10), Part(SceneBuilder.PanelScreen, "Zoom").position);
            Near(new Vector3(0, 0, 10), SceneBuilder.CurveScreen.transform.position);
        }

        // The follower stands where the environment's origin stands to the shown screen's Reference (before the cinema's
        // Reference: 13.5 units towards the seats) and the views follow it; a handle switched off while it drags hands
        // the screen back.
        [Fact]
        public void FollowerFollowsShownScreenAndErrorHandlerReturnsCarriedScreen()
        {
            OpenDragView();
            Drag(SceneBuilder.PanelScreen, "Move", new Vector2(0, 2.6f), new Vector2(3, 4));
            Frames(1);
            Near(new Vector3(3, 1.4f, 0), SceneBuilder.ScreenFollowerObject.transform.position);
            Near(new Vector3(3, 1.4f, 0), SceneBuilder.ViewRootObject.transform.position);    // the views follow it

            GameObject move = Part(SceneBuilder.PanelScreen, "Move").gameObject;
            Transform screen = Part(SceneBuilder.PanelScreen);
            Send(move, ExecuteEvents.beginDragHandler, Pointer(3, 4));
            Assert.Equal(move.transform, screen.parent);
            ViewRoot.instance.UIResume();
            Frames(10);
            Assert.False(move.activeSelf);
            Assert.Equal(SceneBuilder.PanelScreen.transform, screen.parent);

            SceneBuilder.Headset.transform.rotation = Quaternion.Euler(0, 90, 0);    // the cinema turns to the viewer
            PlayControl.instance.SetScreenMode(ScreenMode.CINEMA);
            Frames(1);
            Near(new Vector3(2.5f, 0, 0), SceneBuilder.ScreenFollowerObject.transform.position);
            Near(new Vector3(2.5f, 0, 0), SceneBuilder.ViewRootObject.transform.position);
            Assert.Equal(90f, SceneBuilder.ViewRootObject.transform.eulerAngles.y, 2);
        }

        // The cinema turns to where the viewer looks when shown; with the drag view up, a hovered seat lights and a click
        // moves the cinema so that the seat lies 2 units under the headset; after the pointer leaves, a click does nothing.
        [Fact]
        public void CinemaTurnsToViewerAndClickedSeatComesUnderHeadset()
        {
            SceneBuilder.Headset.transform.rotation = Quaternion.Euler(0, 90, 0);
            PlayControl.instance.SetScreenMode(ScreenMode.CINEMA);
            Frames(1);
            Near(new Vector3(16, 0, 0), SceneBuilder.CinemaScreen.transform.position);
            Near(Vector3.left, Part(SceneBuilder.CinemaScreen).forward);

            OpenDragView();
            CinemaSeatTeleport seats = SceneBuilder.CinemaScreen.GetComponent<CinemaSeatTeleport>();
            Transform chair = Part(SceneBuilder.CinemaScreen, "chair_2");
            VRTK_Pointer pointer = SceneBuilder.RightController.GetComponentInChildren<VRTK_Pointer>(true);
            VRTK_ControllerEvents events = SceneBuilder.RightController.GetComponent<VRTK_ControllerEvents>();
            pointer.OnDestinationMarkerEnter(new DestinationMarkerEventArgs { target = chair.Find("seat") });
            Assert.True(seats.hoverChair);
            Assert.All(chair.GetComponentsInChildren<MeshRenderer>(), r => Assert.Same(seats.selected, r.sharedMaterial));
            events.OnTriggerPressed(new ControllerInteractionEventArgs());
            events.OnTriggerReleased(new ControllerInteractionEventArgs());
            Near(SceneBuilder.Headset.transform.position + 2 * Vector3.down, chair.position);

            pointer.OnDestinationMarkerExit(new DestinationMarkerEventArgs { target = chair.Find("seat") });
            Assert.False(seats.hoverChair);
            Assert.All(chair.GetComponentsInChildren<MeshRenderer>(), r => Assert.Same(seats.normal, r.sharedMaterial));
            Vector3 placed = SceneBuilder.CinemaScreen.transform.position;
            events.OnTriggerPressed(new ControllerInteractionEventArgs());
            Near(placed, SceneBuilder.CinemaScreen.transform.position);

            // Nor after the drag view closes while the other seat is hovered.
            pointer.OnDestinationMarkerEnter(new DestinationMarkerEventArgs { target = Part(SceneBuilder.CinemaScreen, "chair_1/seat") });
            ViewRoot.instance.UIResume();
            Frames(2);
            Assert.False(seats.enabled);
            events.OnTriggerPressed(new ControllerInteractionEventArgs());
            events.OnTriggerReleased(new ControllerInteractionEventArgs());
            Near(placed, SceneBuilder.CinemaScreen.transform.position);
        }

        // The drag view closes itself after 5 s without use; a drag in progress or the open reset box keeps it.
        [Fact]
        public void DragViewClosesAfterFiveIdleSeconds()
        {
            OpenDragView();
            GameObject move = Part(SceneBuilder.PanelScreen, "Move").gameObject;
            PointerEventData data = Pointer(0, 2.6f);
            Send(move, ExecuteEvents.beginDragHandler, data);
            Frames(70, 0.1f);
            Send(move, ExecuteEvents.endDragHandler, data);
            Send(Part(SceneBuilder.PanelScreen, "Reset").gameObject, ExecuteEvents.pointerDownHandler, data);
            Frames(70, 0.1f);
            Assert.True(SceneBuilder.ScreenDragView.activeSelf);
            Send(SceneBuilder.ResetConfirmationBox.transform.Find("Negative").gameObject, ExecuteEvents.pointerUpHandler, data);
            Frames(2, 0.1f);
            Assert.False(SceneBuilder.ScreenDragView.activeSelf);
            Assert.False(move.activeSelf);
        }
    }
}
