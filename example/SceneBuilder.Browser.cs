// The browser's part of the scene: BrowserControl under Managers, the BrowserPanel on the browser screen, the
// UGUI_BrowserPanel view with its toolbar, the toasts, and the main menu's browser page (typed address, bookmark and
// history lists, clear-history box, user agent, browser settings with the clear-history and clear-downloads
// buttons).
using System;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Browser;
using VrPlayer.UGUI;

namespace VrPlayer.Example
{
    public static partial class SceneBuilder
    {
        public static GameObject BrowserControlObject;  // "BrowserControl" under Managers
        public static GameObject BrowserPrompt;         // "BrowserPrompt" (BrowserPromptMessage, the download toast) under ViewRoot
        public static GameObject BrowserPage;           // "BrowserPage": the main menu's browser page (moved under its Internet tab)
        public static GameObject Bookmarks, Histories, HistoriesDrop, UserAgents;

        static partial void BuildBrowser()
        {
            BrowserControlObject = Add(Managers, "BrowserControl", typeof(BrowserControl));

            // The toolbar: the panel keys its buttons by name; Stop/Refresh, Add/Delete and Show/Hide take turns on top.
            GameObject view = BrowserPanelView;
            GameObject left = Add(view, "Left");
            BrowserButton(left, "Back");
            BrowserButton(left, "Forward");
            BrowserButton(left, "Home");
            GameObject progress = Add(left, "Progress");
            BrowserButton(progress, "Refresh");
            Add(BrowserButton(progress, "Stop"), "Loading").SetActive(false);
            GameObject bar = Add(view, "AddressBar", typeof(BrowserPanelAddressInput));
            Add(BrowserButton(bar, "Address"), "Text", typeof(Text));
            BrowserButton(bar, "Enter");
            BrowserButton(bar, "Go");
            GameObject favourite = Add(view, "Favourite");
            BrowserButton(favourite, "Add");
            BrowserButton(favourite, "Delete");
            GameObject right = Add(view, "Right");
            BrowserButton(right, "Drag");
            Add(right, "Mirror");
            BrowserButton(right, "Show");
            BrowserButton(right, "Hide");
            GameObject mirror = Add(view, "MirrorPrompt", typeof(MirrorPromptMessage));
            Add(mirror, "Text", typeof(Text));
            mirror.SetActive(false);
            BrowserPrompt = Add(ViewRootObject, "BrowserPrompt", typeof(BrowserPromptMessage));
            Add(Add(BrowserPrompt, "Prompt"), "Text", typeof(Text)).transform.parent.gameObject.SetActive(false);
            UGUI_BrowserPanel panel = view.AddComponent<UGUI_BrowserPanel>();
            panel.promptField = BrowserPrompt;
            panel.mirrorPrompt = mirror;

            // The main menu's browser page.
            BrowserPage = Add(MainMenuView, "BrowserPage");
            GameObject input = Add(BrowserPage, "BrowserAddressInput", typeof(BrowserAddressInput));
            Add(BrowserButton(input, "Address"), "Text", typeof(Text));
            BrowserButton(input, "Enter");
            Bookmarks = BrowserList<BookmarkDisplayContent, BookmarkItemHandler, BookmarkDelete>("Bookmarks", typeof(BookmarkManager));
            Histories = BrowserList<BrowseHistoryContent, BrowserHistoryHandler, BrowseHistoryDelete>("Histories", typeof(BrowseHistoryManager));
            Histories.SetActive(false);
            HistoriesDrop = Add(BrowserPage, "BrowseHistoriesDrop");
            HistoriesDrop.SetActive(false);
            Label(HistoriesDrop, "MainBrowseHistoryConfirmationName");
            Label(Add(HistoriesDrop, "Definite", typeof(TextColoredButton)), "MainBrowseHistoryConfirmationDefiniteName");
            Label(Add(HistoriesDrop, "Negative", typeof(TextColoredButton)), "MainBrowseHistoryConfirmationNegativeName");
            HistoriesDrop.AddComponent<BrowseHistoriesDrop>().browseManager = Histories.GetComponent<BrowseHistoryManager>();
            UserAgents = Add(BrowserPage, "UserAgent");
            UserAgents.SetActive(false);
            foreach (string mode in Enum.GetNames(typeof(UserAgent)))
            {
                Add(Add(UserAgents, mode, typeof(TextColoredButton)), "Text", typeof(Text));
            }
            UserAgents.AddComponent<UserAgentManager>();

            // The page's tabs: a mutex button shows its list while selected (the bookmarks first); plain buttons open the
            // user agent choice and, as the browser settings' entries, the clear-history and clear-downloads boxes.
            BrowserTab("FavoriteButton", "MainFavoriteName", Bookmarks).GetComponent<BrowserMutexButton>().currentHasSelected = true;
            BrowserTab("BrowsingHistoryButton", "MainBrowsingHistoryName", Histories);
            BrowserLabel(BrowserButton(BrowserPage, "UserAgentButton"), "MainUserAgentName").onClick.AddListener(UserAgents.GetComponent<UserAgentManager>().SetGameActive);
            GameObject settings = Add(BrowserPage, "BrowserSetting");
            Add(settings, "DownloadSetting");
            BrowserLabel(BrowserButton(settings, "DeleteBrowseContent"), "MainClearBrowsingHistoryName").onClick.AddListener(() => HistoriesDrop.SetActive(true));
            BrowserLabel(BrowserButton(settings, "DeleteDownloadContent"), "MainClearDownloadsName").onClick.AddListener(() => DownloadsDrop.SetActive(true));
            settings.AddComponent<BrowserSettingSwitch>();
        }

        // Also gives the download manager (Downloads part) the browser panel it listens to.
        static partial void LinkBrowser()
        {
            Transform main = BrowserScreen.transform.Find("MainScreen");
            BrowserPanel browser = main.gameObject.AddComponent<BrowserPanel>();    // the pointer's target: the screen surface
            DownloadManagerObject.GetComponent<DownloadManager>().browser = browser;
            UGUI_BrowserPanel panel = BrowserPanelView.GetComponent<UGUI_BrowserPanel>();
            browser.controllerPanel = panel;
            panel.browserScreen = BrowserScreen;
            BrowserControl control = BrowserControlObject.GetComponent<BrowserControl>();
            control.browserController = BrowserScreen;
            control.addressField = BrowserPage.transform.Find("BrowserAddressInput/Address").GetComponentInChildren<Text>(true);

            BrowserPage.transform.SetParent(InternetPanel.transform, false);    // the main menu's Internet tab (Menus part)
        }

        private static GameObject BrowserTab(string name, string label, GameObject list)
        {
            GameObject go = Add(BrowserPage, name, typeof(BrowserMutexButton));
            Label(go, label);
            BrowserMutexButton tab = go.GetComponent<BrowserMutexButton>();
            tab.onSelect.AddListener(() => list.SetActive(true));
            tab.onUnselect.AddListener(() => list.SetActive(false));
            return go;
        }

        private static Button BrowserLabel(GameObject button, string label)
        {
            Label(button, label);
            return button.GetComponent<Button>();
        }

        private static GameObject BrowserButton(GameObject parent, string name)
        {
            return Add(parent, name, typeof(Image), typeof(Button));
        }

        // A list under the browser page: manager, content with its row template (item: headline, thumbnail, icon, address
        // strip; a delete key beside it, shown on hover).
        private static GameObject BrowserList<TContent, TItem, TDelete>(string name, Type manager)
            where TContent : Component where TItem : BrowserItemHandler where TDelete : Component
        {
            GameObject list = Add(BrowserPage, name);
            GameObject content = Add(list, "Content", typeof(TContent));
            GameObject row = Add(content, "Template");
            row.SetActive(false);
            GameObject background = Add(row, "Background", typeof(Image), typeof(Button));
            background.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 60);    // a press is a tap within its height
            Add(background, "Headline", typeof(Text));
            GameObject thumbnail = Add(background, "Thumbnail", typeof(Image));
            GameObject icon = Add(background, "Icon", typeof(Image));
            GameObject address = Add(background, "Address");
            Add(address, "Text", typeof(Text));
            address.AddComponent<TextRolling>().enabled = false;
            GameObject delete = Add(row, "Delete", typeof(Image));
            delete.SetActive(false);
            TItem item = background.AddComponent<TItem>();
            item.addressDisplay = address;
            item.delete = delete;
            item.m_FileImage = thumbnail.GetComponent<Image>();
            item.m_FileIcon = icon.GetComponent<Image>();
            Set(delete.AddComponent<TDelete>(), "background", background.GetComponent<Image>());
            list.AddComponent(manager);
            return list;
        }
    }
}
