// The scene in code: the objects, names, components and serialized fields that the program's scene holds.
// This file is the skeleton (anchors, managers, rig, ViewRoot and its seven views, the first-run panels, the start);
// each area fills its part in SceneBuilder.<Area>.cs through the partial hooks below.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VRTK;
using VrPlayer.Environment;
using VrPlayer.Front;
using VrPlayer.Input;
using VrPlayer.Output;
using VrPlayer.SDK;
using VrPlayer.UGUI;
using VrPlayer.Updater;
using VrPlayer.Views;

namespace VrPlayer.Example
{
    public static partial class SceneBuilder
    {
        // Scene roots.
        public static GameObject Rig;                 // "[VRTK_SDKManager]": VRTK_SDKManager, the headset and the two controllers
        public static GameObject Headset, LeftController, RightController;
        public static GameObject Environment;         // parent of the six <X>ScreenController objects (Screens part)
        public static GameObject Managers;            // parent of the manager objects
        public static GameObject ViewRootObject;      // "ViewRoot": ViewRoot, InputMethodManager (off until the start enables it),
                                                      // ItemsTitle; the canvas that UGUI_Initialise shows (uiCanvas)
        // Views under ViewRootObject, named as MoleMole's UIType names them (inactive until their context is pushed).
        public static GameObject MainMenuView, BrowserPanelView, ScreenDragView, PlayerView, SettingView, ConfirmationView;
        public static GameObject WorldKeyboard;       // "WorldKeyboard" under ViewRootObject (InputMethodManager finds it): Input part
        public static GameObject LanguageSetting;     // first-run language panel (UGUI_FactorySetting), under ViewRootObject
        public static GameObject DownloadSetting;     // first-run download folder panel (FactoryDownloadPathSetting); the
                                                      // location box under it is the Downloads part's (BuildDownloadPathBox)
        public static GameObject Initialise;          // "UGUI_Initialise", the last child of Managers: its Awake is the start
        public static GameObject SdkManager, MessageBox, EnvironmentRuntimeObject;

        // A new child named name under parent (a new inactive root when parent is null); a RectTransform when the parent
        // has one or when listed; components added in order (Awake runs only if the parent is already active).
        public static GameObject Add(GameObject parent, string name, params Type[] components)
        {
            bool rect = components.Contains(typeof(RectTransform)) || (parent != null && parent.transform is RectTransform);
            GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            if (parent == null)
            {
                go.SetActive(false);
            }
            else
            {
                go.transform.SetParent(parent.transform, false);
            }
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    go.AddComponent(type);
                }
            }
            return go;
        }

        static partial void BuildScreens();
        static partial void BuildPlayer();
        static partial void BuildBrowser();
        static partial void BuildDownloads();
        static partial void BuildMenus();
        static partial void BuildSettings();
        static partial void BuildInput();
        // Late steps: every object exists, nothing is active yet; set the fields that point into other areas.
        static partial void LinkPlayer();
        static partial void LinkBrowser();
        static partial void LinkInput();

        // Builds every object the scene holds, without the entitlement check, then activates the roots as the scene loads.
        public static void Build()
        {
            BuildSkeleton();
            BuildScreens();
            BuildPlayer();
            BuildBrowser();
            BuildDownloads();
            BuildMenus();
            BuildSettings();
            BuildDownloadPathBox(DownloadSetting);    // the first-run panel holds the browser settings' location box
            BuildInput();
            BuildStart();
            LinkPlayer();
            LinkBrowser();
            LinkInput();
            LinkStart();
            // The rig and the screens first (VRTK_SDKManager.instance, the screens' references), then the managers,
            // whose last child UGUI_Initialise shows the canvas (ViewRoot and the views wake then).
            Rig.SetActive(true);
            Environment.SetActive(true);
            Managers.SetActive(true);
            ViewRootObject.SetActive(true);
        }

        private static void BuildSkeleton()
        {
            Rig = Add(null, "[VRTK_SDKManager]", typeof(VRTK_SDKManager));
            Headset = Add(Rig, "Headset", typeof(Camera));
            LeftController = Controller("LeftController", ControllerTransformAdjust.TouchHand.LEFT);
            RightController = Controller("RightController", ControllerTransformAdjust.TouchHand.RIGHT);
            // The SDK setups; the first frame loads the one of the run's headset (VRPLAYER_HEADSET); SDK_Manager reads the name.
            VRTK_SDKManager sdk = Rig.GetComponent<VRTK_SDKManager>();
            sdk.setups = new[] { "GearVR", "OculusVR", "SteamVR" }.Select(name => Add(Rig, name, typeof(VRTK_SDKSetup))).Select(setup =>
            {
                setup.SetActive(false);
                return setup.GetComponent<VRTK_SDKSetup>();
            }).ToArray();

            Environment = Add(null, "Environment");

            Managers = Add(null, "Managers");
            Add(Managers, "EnvironmentVariable", typeof(EnvironmentVariable));
            SdkManager = Add(Managers, "SDK_Manager", typeof(SDK_Manager));
            Add(Managers, "SoundEffectManager", typeof(AudioSource), typeof(SoundEffectManager));
            MessageBox = Add(Managers, "MessageBoxHelper", typeof(RectTransform), typeof(MessageBoxHelper));
            Add(MessageBox, "Message", typeof(Text)).SetActive(false);
            // The updater checks the update server when it wakes: VRPLAYER_UPDATE_SERVER, else the code's own. ConfigFile
            // computes its three addresses once from serverBaseUrl, so the start sets the three that the code reads.
            string server = System.Environment.GetEnvironmentVariable("VRPLAYER_UPDATE_SERVER") ?? ConfigFile.serverBaseUrl;
            ConfigFile.serverVersionUrl = server + ConfigFile.versionName;
            ConfigFile.serverPkgUrl = server + ConfigFile.alneLixUpdater;
            ConfigFile.serverMd5Url = server + ConfigFile.md5FileName;
            Add(Managers, "PackageDownload", typeof(PackageDownload));

            ViewRootObject = Add(null, "ViewRoot", typeof(RectTransform), typeof(ViewRoot), typeof(InputMethodManager),
                typeof(ItemsTitle));
            ViewRootObject.GetComponent<InputMethodManager>().enabled = false;
            MainMenuView = View("UGUI_MainMenu", typeof(UGUI_MainMenuView));
            BrowserPanelView = View("UGUI_BrowserPanel", typeof(UGUI_BrowserPanelView));
            ScreenDragView = View("UGUI_ScreenDrag", typeof(UGUI_ScreenDragView));
            PlayerView = View("UGUI_PlayerController", typeof(UGUI_PlayerControllerView));
            SettingView = View("UGUI_Setting", typeof(UGUI_SettingView));
            ConfirmationView = View("UGUI_Confirmation", typeof(UGUI_ConfirmationView));
            View("UGUI_FactorySetting", typeof(UGUI_FactorySettingView));
            WorldKeyboard = Add(ViewRootObject, "WorldKeyboard");
            WorldKeyboard.SetActive(false);
            BuildFactoryPanels();
        }

        // A controller (pose and script alias in one object, as VRTK_DeviceFinder finds it) with the parts that
        // ControllerTransformAdjust places; the Input and Player parts fill the radial menu (find them by these paths).
        private static GameObject Controller(string name, ControllerTransformAdjust.TouchHand hand)
        {
            GameObject controller = Add(Rig, name);
            controller.AddComponent<ControllerTransformAdjust>().hand = hand;
            GameObject ui = Add(Add(controller, "RadialMenu"), "RadialMenuUI", typeof(RectTransform));
            Add(ui, "Panel").SetActive(false);
            Add(ui, "Progress");
            Add(ui, "Volume");
            GameObject tooltip = Add(Add(controller, "ControllerTooltips"), "TriggerTooltip");
            Add(Add(tooltip, "TooltipCanvas", typeof(RectTransform)), "Menu");
            Add(tooltip, "LineStart");
            return controller;
        }

        // A view: an inactive child of ViewRootObject; the area parts add the view's behaviour and children to it.
        private static GameObject View(string name, Type view)
        {
            GameObject go = Add(ViewRootObject, name);
            go.SetActive(false);
            go.AddComponent(view);
            return go;
        }

        // The first-run panels: language list and download folder, each with "Background/GoToNext".
        private static void BuildFactoryPanels()
        {
            LanguageSetting = FactoryPanel("LanguageSetting", "FactoryLanguageName");
            GameObject background = LanguageSetting.transform.Find("Background").gameObject;
            GameObject scroll = Add(background, "Scroll View", typeof(ScrollRect));
            GameObject content = Add(scroll, "Content", typeof(VerticalLayoutGroup));
            GameObject template = Add(scroll, "Template");
            template.SetActive(false);
            template.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 60);    // a press is a click within its height
            template.AddComponent<MultifunctionalButton>();
            Add(template, "Text", typeof(Text));
            UGUI_FactorySetting languages = LanguageSetting.AddComponent<UGUI_FactorySetting>();
            languages.scrollView = scroll;
            languages.contentObject = content;
            languages.template = template;

            DownloadSetting = FactoryPanel("DownloadSetting", "FactoryDownloadName");
            languages.downloadSetting = DownloadSetting;
        }

        // A first-run panel (inactive) with its label and "GoToNext" under "Background"; a pointer canvas: ViewRoot shows
        // the pointer while one is up.
        private static GameObject FactoryPanel(string name, string label)
        {
            GameObject panel = Add(ViewRootObject, name);
            panel.SetActive(false);
            panel.AddComponent<VRTK_UICanvas>();
            GameObject background = Add(panel, "Background");
            Label(background, label);
            Label(Add(background, "GoToNext", typeof(Button)), "FactoryNextName");
            return panel;
        }

        // Added after the area parts so that it is the last manager to wake.
        private static void BuildStart()
        {
            EnvironmentRuntimeObject = Add(Managers, "EnvironmentRuntime");
            Initialise = Add(Managers, "UGUI_Initialise");
            // The environments that BackgroundSwitch (UGUI_Initialise's base) shows one at a time, and the light.
            foreach (string id in SystemDefaultConfig.backgrounds)
            {
                Add(Initialise, id);
            }
            Add(Initialise, "Light");
        }

        private static void LinkStart()
        {
            EnvironmentRuntime runtime = EnvironmentRuntimeObject.AddComponent<EnvironmentRuntime>();
            runtime.panel = PanelScreen.transform;
            runtime.curve = CurveScreen.transform;
            runtime.sphere = SphereScreen.transform;
            runtime.hemisphere = HemisphereScreen.transform;
            runtime.browser = BrowserScreen.transform;
            runtime.cinema = CinemaScreen.transform;
            DownloadSetting.AddComponent<FactoryDownloadPathSetting>();
            SdkManager.GetComponent<SDK_Manager>().prefab = Rig;
            UGUI_Initialise start = Initialise.AddComponent<UGUI_Initialise>();
            start.uiCanvas = ViewRootObject;
            start.languageSetting = LanguageSetting;
            start.downloadSetting = DownloadSetting;
        }
    }
}
