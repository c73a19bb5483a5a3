// The menus' part of the scene: inside the main menu view (tabs, all videos, local folders, recent list, media info) and
// inside the settings view (sliders, locks, language/aspect/background boxes, Comfirm/User/System) and the factory
// reset confirmation view. The labels are Texts tagged "ItemsTitle" that ItemsTitle (on ViewRoot) collects by name.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.UGUI;
using VrPlayer.Views;

namespace VrPlayer.Example
{
    public static partial class SceneBuilder
    {
        public static GameObject VideoTab, LocalTab, InternetTab;   // the tab buttons (Mutex/ComboMutexButton)
        public static GameObject VideoPanel, LocalPanel, InternetPanel;   // the panels the tabs switch (MenuSwitch)
        public static GameObject RecentList, MediaContext, AddressBar;
        public static GameObject LanguageBox, RatioBox, BackgroundBox;     // the settings' pop-up lists

        static partial void BuildMenus()
        {
            GameObject menu = MainMenuView;
            Add(menu, "Setting", typeof(Image), typeof(Button)).GetComponent<Button>().onClick
                .AddListener(menu.GetComponent<UGUI_MainMenuView>().ButtonSettingClick);

            // The media info panel: each label has its value as first child.
            MediaContext = Add(menu, "MediaContextMenu");
            foreach (string name in new[] { "MainInfoProgName", "MainInfoFormatName", "MainInfoTracksName", "MainInfoFrameRateName",
                "MainInfoResolutionName", "MainInfoSubtitlesName" })
            {
                Add(Label(MediaContext, name), "Value", typeof(Text));
            }
            MediaContext.AddComponent<MediaInfoUpdate>();

            // The panels: Video and Local under MenuOptionSelect (Video first shown), Internet beside them.
            GameObject panels = Add(menu, "Menus", typeof(MenuOptionSelect));
            VideoPanel = Add(panels, "Video");
            Add(Add(VideoPanel, "Address"), "Text", typeof(Text));
            GameObject content = Add(VideoPanel, "Content", typeof(VideoDisplayContent));
            Row(content, typeof(VideoItemHandler), "m_ControllerPanel", PlayerView, "m_MainMenu", menu);
            VideoPanel.AddComponent<VideoesDisplay>();
            Switch(VideoPanel, MenuSwitch.MenuOption.Videos, true);

            LocalPanel = Add(panels, "Local");
            LocalPanel.SetActive(false);
            AddressBar = Add(LocalPanel, "AddressField");
            GameObject crumb = Add(AddressBar, "Template", typeof(Image), typeof(Button));
            crumb.SetActive(false);
            TextFit(crumb, "Text");
            GameObject arrow = Add(crumb, "Arrow", typeof(Image));
            arrow.GetComponent<RectTransform>().sizeDelta = new Vector2(20, 40);
            arrow.SetActive(false);
            AddressFieldOpt field = crumb.AddComponent<AddressFieldOpt>();
            field.arrowTemplate = arrow;
            field.controllerObject = AddressBar;
            AddressBar.AddComponent<AddressController>().buttonTemplate = crumb;
            content = Add(LocalPanel, "Content", typeof(LocalDisplayContent));
            Row(content, typeof(LocalItemHandler), "m_ControllerPanel", PlayerView, "m_MainMenu", menu, "addressField", AddressBar);
            LocalPanel.AddComponent<LocalItemsDisplay>();
            Switch(LocalPanel, MenuSwitch.MenuOption.Files, false);

            InternetPanel = Add(menu, "Internet");    // the Browser part puts its page under it
            InternetPanel.SetActive(false);
            Switch(InternetPanel, MenuSwitch.MenuOption.Internet, false);

            // The tabs: a press switches the other panels off and its own on.
            GameObject tabs = Add(menu, "Tabs");
            VideoTab = Tab(tabs, "VideoTab", "MainVideoName", true, VideoPanel, LocalPanel, InternetPanel);
            LocalTab = Tab(tabs, "LocalTab", "MainLocalName", true, LocalPanel, VideoPanel, InternetPanel);
            InternetTab = Tab(tabs, "InternetTab", "MainInternetName", false, InternetPanel, VideoPanel, LocalPanel);
            VideoTab.GetComponent<MutexButton>().selected = true;

            // The recent list (play history): rows with a delete key, hidden until hovered.
            RecentList = Add(menu, "Recent", typeof(ScrollRect));
            RecentList.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
            GameObject recentContent = Add(RecentList, "Content", typeof(VerticalLayoutGroup));
            GameObject recent = Add(RecentList, "Template", typeof(Image), typeof(Button));
            recent.SetActive(false);
            recent.GetComponent<RectTransform>().sizeDelta = new Vector2(550, 60);
            Strip(recent);
            GameObject delete = Add(recent, "DeleteButton", typeof(Image), typeof(Button));
            delete.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 60);
            delete.SetActive(false);
            HistoryItemsHandler history = RecentList.AddComponent<HistoryItemsHandler>();
            history.contentObject = recentContent;
            history.template = recent;
            history.scrollView = RecentList;
            history.mediaContextObj = MediaContext;
            history.playControlPanel = PlayerView;
            history.mainMenu = menu;
        }

        static partial void BuildSettings()
        {
            GameObject view = SettingView;
            Label(view, "SettingHeadlineName");
            foreach (string bar in new[] { "Brightness", "Tinge", "Contrast", "Sample" })
            {
                GameObject box = Add(view, bar + "Bar");
                Label(box, "Setting" + bar + "Name");
                Add(box, "Slider", typeof(Slider));
            }
            Label(view.transform.Find("SampleBar").gameObject, "SettingSampleMessName");
            foreach (string lockBox in new[] { "Exchange", "Keyboard", "Mirror" })
            {
                GameObject box = Add(view, lockBox + "Box");
                Label(box, "Setting" + lockBox + "Name");
                GameObject slider = Add(box, "Lock", typeof(Image), typeof(Scrollbar));
                slider.GetComponent<Scrollbar>().targetGraphic = Add(slider, "Handle", typeof(Image)).GetComponent<Image>();
                slider.AddComponent<SliderLock>();
            }
            foreach (string valueBox in new[] { "Language", "Ratio", "Background" })
            {
                GameObject box = Add(view, valueBox + "Box");
                Label(box, "Setting" + valueBox + "Name");
                Add(Add(box, "Value", typeof(TextColoredButton)), "Text", typeof(Text));
            }
            foreach (string button in new[] { "Comfirm", "User", "System" })
            {
                Label(Add(view, button, typeof(TextColoredButton)), "Setting" + button + "Name");
            }

            LanguageBox = PopupList(view, "LanguageList", typeof(UGUI_SettingLanguage));
            RatioBox = Add(view, "AspectList");
            foreach (string aspect in new[] { "Auto", "4_3", "16_9", "221", "1_1" })
            {
                Add(Add(RatioBox, "Aspect_" + aspect, typeof(TextColoredButton)), "Label", typeof(Text));
            }
            RatioBox.AddComponent<UGUI_SettingAspect>();
            RatioBox.SetActive(false);
            BackgroundBox = PopupList(view, "BackgroundList", typeof(UGUI_SettingBackGround));
            BackgroundBox.GetComponent<UGUI_SettingBackGround>().settingObject = view;
            UGUI_Setting setting = view.AddComponent<UGUI_Setting>();
            setting.languageBox = LanguageBox;
            setting.ratioBox = RatioBox;
            setting.backgroundBox = BackgroundBox;

            Label(ConfirmationView, "SettingConfirmationName");
            Add(Add(ConfirmationView, "Definite", typeof(TextColoredButton)), "Text", typeof(Text));
            Add(Add(ConfirmationView, "Negative", typeof(TextColoredButton)), "Text", typeof(Text));
            ConfirmationView.AddComponent<UGUI_Confirmation>();
        }

        private static GameObject Label(GameObject parent, string name)
        {
            GameObject label = Add(parent, name, typeof(Text));
            label.tag = "ItemsTitle";
            return label;
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        private static void Switch(GameObject panel, MenuSwitch.MenuOption type, bool selected)
        {
            MenuSwitch menuSwitch = panel.AddComponent<MenuSwitch>();
            Set(menuSwitch, "type", type);
            Set(menuSwitch, "selected", selected);
        }

        private static GameObject Tab(GameObject parent, string name, string label, bool combo, GameObject on, params GameObject[] off)
        {
            GameObject tab = Add(parent, name, typeof(Image));
            Text title = Label(tab, label).GetComponent<Text>();
            MutexButton button;
            if (combo)
            {
                ComboMutexButton comboButton = tab.AddComponent<ComboMutexButton>();
                comboButton.iconTarget = Add(tab, "Icon", typeof(Image)).GetComponent<Image>();
                button = comboButton;
            }
            else
            {
                button = tab.AddComponent<MutexButton>();
            }
            button.titleTarget = title;
            button.backgroundTarget = tab.GetComponent<Image>();
            foreach (GameObject panel in off)
            {
                button.onClick.AddListener(panel.GetComponent<MenuSwitch>().Disable);
            }
            button.onClick.AddListener(on.GetComponent<MenuSwitch>().Enable);
            return tab;
        }

        // A text sized to its content (ContentImmediate).
        private static GameObject TextFit(GameObject parent, string name)
        {
            return Add(parent, name, typeof(Text), typeof(ContentSizeFitter), typeof(ContentImmediate));
        }

        // The rolling title strip of a row: TextRolling (off until hovered) over the fitted text.
        private static void Strip(GameObject row)
        {
            GameObject strip = Add(row, "Strip");
            strip.GetComponent<RectTransform>().sizeDelta = new Vector2(550, 60);
            TextFit(strip, "Text");
            strip.AddComponent<TextRolling>().enabled = false;
        }

        // A file row template of a list (UILoopContent): the item handler with its icon, strip and the fields given in pairs.
        private static void Row(GameObject content, Type handler, params object[] fields)
        {
            GameObject row = Add(content, "Template", typeof(Image), typeof(Button));
            row.SetActive(false);
            row.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);    // a press is a tap within its height
            Strip(row);
            Image image = Add(row, "Image", typeof(Image)).GetComponent<Image>();
            Component item = row.AddComponent(handler);
            Set(item, "m_FileImage", image);
            Set(item, "mediaContextObj", MediaContext);
            for (int i = 0; i < fields.Length; i += 2)
            {
                Set(item, (string)fields[i], fields[i + 1]);
            }
        }

        // A pop-up list of the settings (ContentItemHandler): scroll view, content and a MultifunctionalButton row template.
        private static GameObject PopupList(GameObject parent, string name, Type handler)
        {
            GameObject list = Add(parent, name, typeof(ScrollRect));
            list.SetActive(false);
            GameObject content = Add(list, "Content", typeof(VerticalLayoutGroup));
            GameObject template = Add(list, "Template", typeof(MultifunctionalButton));
            template.SetActive(false);
            template.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 60);
            Add(template, "Text", typeof(Text));
            ContentItemHandler items = (ContentItemHandler)list.AddComponent(handler);
            items.contentObject = content;
            items.template = template;
            items.scrollView = list;
            return list;
        }
    }
}
