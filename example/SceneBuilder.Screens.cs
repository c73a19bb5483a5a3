// The screens' part of the scene: the six <X>ScreenController objects under Environment, each with "MainScreen" (a
// renderer with the video and subtitle materials, PanelDraggable) and its "ExtScreen" (the other eye's half),
// "Reference" (the pose saved into the user setting) and, for the panel, curve and browser, the drag handles
// (inactive until the screen-drag view shows them); the cinema's seats; the screen-drag view's controls.
// A screen's forward points at the viewer (the drag code measures the head's side of a screen along it).
using System;
using UnityEngine;
using VrPlayer.Drag;
using VrPlayer.UGUI;

namespace VrPlayer.Example
{
    public static partial class SceneBuilder
    {
        public static GameObject PanelScreen, CurveScreen, SphereScreen, HemisphereScreen, CinemaScreen, BrowserScreen;
        public static GameObject ScreenFollowerObject;      // follows the shown screen's Reference (ScreenFollower)
        public static GameObject ResetConfirmationBox;      // the screen-drag view's "reset all screens?" box

        static partial void BuildScreens()
        {
            Environment.AddComponent<ScreenFollowerOriginalEnv>();
            Environment.AddComponent<InitializationScreenAsDatabase>().enabled = false;    // ScreenFollowerOriginalEnv enables it
            Environment.AddComponent<DragableReset>();
            Environment.AddComponent<DraggerErrorHandler>();
            Quaternion facing = Quaternion.Euler(0, 180, 0);
            PanelScreen = ScreenController("PanelScreenController", new Vector3(0, 0, 10), facing, new Vector3(480, 270, 1), new Vector3(0.016f, 0.009f, 0));
            CurveScreen = ScreenController("CurveScreenController", new Vector3(0, 0, 10), facing, Vector3.one, new Vector3(8, 4.5f, 0.5f));
            SphereScreen = ScreenController("SphereScreenController", Vector3.zero, Quaternion.identity, Vector3.one, Vector3.zero);
            HemisphereScreen = ScreenController("HemisphereScreenController", Vector3.zero, Quaternion.identity, Vector3.one, Vector3.zero);
            CinemaScreen = ScreenController("CinemaScreenController", new Vector3(0, 0, 16), Quaternion.identity, new Vector3(12, 6.75f, 1), new Vector3(1, 1, 0));
            BrowserScreen = ScreenController("BrowserScreenController", new Vector3(0, 0, 8), facing, Vector3.one, new Vector3(6, 3.4f, 0.3f));
            Handles(PanelScreen, ScreenType.Screen_Plane, typeof(Drag2DObject), typeof(Zoom2DObject));
            Handles(CurveScreen, ScreenType.Screen_Camber, typeof(Drag2DObject), typeof(Zoom2DObject));
            Handles(BrowserScreen, ScreenType.Screen_Camber, null, typeof(ZoomBrowser));

            // The browser screen is grabbed as a whole (Drag3DObject, off until the drag view shows), a curved mesh whose
            // box stands in while it is dragged.
            GameObject browser = BrowserScreen.transform.Find("MainScreen").gameObject;
            browser.AddComponent<MeshCollider>();
            browser.AddComponent<BrowserScreenVertexs>();
            Drag3DObject grab = browser.AddComponent<Drag3DObject>();
            grab.enabled = false;
            Set(grab, "referTransform", BrowserScreen.transform.Find("Reference"));

            // The cinema: its screen faces the seats, the Reference lies at the cinema's origin; two seats by the viewer.
            Transform cinema = CinemaScreen.transform.Find("MainScreen");
            cinema.localRotation = facing;
            cinema.localPosition = new Vector3(0, 2, 0);
            for (int i = 1; i <= 2; i++)
            {
                GameObject chair = Add(CinemaScreen, "chair_" + i, typeof(MeshRenderer), typeof(MeshCollider));
                chair.transform.localPosition = new Vector3(i - 1.5f, -1.2f, -16);
                foreach (string part in new[] { CinemaSeatTeleport.seatStr, CinemaSeatTeleport.armLStr, CinemaSeatTeleport.armRStr })
                {
                    Add(chair, part, typeof(MeshRenderer), typeof(MeshCollider));
                }
            }
            CinemaSeatTeleport seats = CinemaScreen.AddComponent<CinemaSeatTeleport>();
            seats.normal = new Material(Shader.Find("Standard"));
            seats.selected = new Material(Shader.Find("Standard"));
            foreach (MeshRenderer r in CinemaScreen.GetComponentsInChildren<MeshRenderer>(true))
            {
                if (r.name != "MainScreen" && r.name != "ExtScreen")
                {
                    r.sharedMaterial = seats.normal;
                }
            }
            CinemaScreen.AddComponent<CinemaDirection>();

            ScreenFollowerObject = Add(Environment, "ScreenFollower", typeof(ScreenFollower));
            // The views keep their place to it, so the menus stay where they stood to the shown screen.
            ViewRootObject.AddComponent<Follower>().leaderObject = ScreenFollowerObject;

            // The screen-drag view: shows the handles while it is on top, with the reset confirmation under it.
            ScreenDragView.AddComponent<ScreenControllers>().screenControllers = Environment;
            ResetConfirmationBox = Add(ScreenDragView, "ResetConfirmationBox", typeof(RectTransform));
            ResetConfirmationBox.SetActive(false);
            Label(ResetConfirmationBox, "ScreenDragResetConfirmationName");
            foreach (string[] button in new[] { new[] { "Definite", "ScreenDragDefiniteYesName" }, new[] { "Negative", "ScreenDragNegativeNoName" } })
            {
                Label(Add(ResetConfirmationBox, button[0], typeof(TextColoredButton)), button[1]);
            }
            ResetConfirmationBox.AddComponent<ScreenResetConfirmBox>();
        }

        // A screen controller (inactive: the player and the browser show one at a time) with MainScreen, its ExtScreen
        // and Reference at the controller's origin.
        private static GameObject ScreenController(string name, Vector3 position, Quaternion rotation, Vector3 scale, Vector3 box)
        {
            GameObject controller = Add(Environment, name);
            controller.SetActive(false);
            controller.transform.SetPositionAndRotation(position, rotation);
            GameObject main = ScreenSurface(controller, "MainScreen");
            main.transform.localScale = scale;
            main.AddComponent<BoxCollider>().size = box;
            main.AddComponent<PanelDraggable>();
            ScreenSurface(main, "ExtScreen").SetActive(false);
            Add(controller, "Reference");
            return controller;
        }

        public static GameObject ScreenSurface(GameObject parent, string name)
        {
            GameObject go = Add(parent, name, typeof(MeshRenderer));
            go.GetComponent<Renderer>().sharedMaterials = new[] { new Material(Shader.Find("Video")), new Material(Shader.Find("Subtitle")) };
            return go;
        }

        // The handles beside a screen, inactive until the drag view shows them: move in the plane (top), push and pull
        // (bottom), zoom (right corner), reset (left corner).
        private static void Handles(GameObject controller, ScreenType mode, Type move, Type zoom)
        {
            GameObject main = controller.transform.Find("MainScreen").gameObject;
            Handle(controller, main, mode, "Move", move, new Vector3(0, 2.6f, 0));
            Handle(controller, main, mode, "Distance", typeof(DistanceController), new Vector3(0, -2.6f, 0));
            Handle(controller, main, mode, "Zoom", zoom, new Vector3(4.2f, -2.4f, 0));
            Handle(controller, main, mode, "Reset", typeof(ResetController), new Vector3(-4.2f, -2.4f, 0));
        }

        private static void Handle(GameObject controller, GameObject main, ScreenType mode, string name, Type type, Vector3 position)
        {
            if (type == null)
            {
                return;
            }
            GameObject handle = Add(controller, name, typeof(MeshRenderer), typeof(BoxCollider));
            handle.SetActive(false);
            handle.GetComponent<BoxCollider>().isTrigger = true;
            handle.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            handle.transform.localPosition = position;
            DragController drag = (DragController)handle.AddComponent(type);
            drag.screenObject = main;
            drag.screenMode = mode;
        }
    }
}
