// The downloads' part of the scene: DownloadManager (first child of the canvas, so that it wakes after the start has
// made the tables and before any view), the browser page's download list with its root key, clear box and tab, and the
// download location box in the browser settings ("BrowserSetting/DownloadSetting", which BrowserSettingSwitch hides at
// start and DownloadPathManager shows on the first click of its button).
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Browser;
using VrPlayer.UGUI;

namespace VrPlayer.Example
{
    public static partial class SceneBuilder
    {
        public static GameObject DownloadManagerObject;   // "DownloadManager", first child of ViewRootObject
        public static GameObject Downloads;               // "Downloads" under BrowserPage: BrowseDownloadManager, Content/Template
        public static GameObject DownloadsDrop;           // "BrowseDownloadsDrop": the clear-all box (Definite/Negative)
        public static GameObject DownloadsTab, DownloadPathButton;  // BrowserMutexButtons: the list's tab, the location's button
        public static GameObject DownloadPath;            // "BrowserSetting/DownloadSetting": DownloadPathManager, DownloadItemsDisplay

        static partial void BuildDownloads()
        {
            DownloadManagerObject = Add(ViewRootObject, "DownloadManager", typeof(DownloadManager));
            DownloadManagerObject.transform.SetSiblingIndex(0);

            // The list: rows of site folders and files, a browser list's row (name, file image, progress icon, address
            // strip, delete key) with the player view and, last, a restart key, shown on hover with the delete key.
            Downloads = BrowserList<BrowseDownloadDisplayContent, BrowseDownloadItemHandler, BrowseDownloadDelete>("Downloads", typeof(BrowseDownloadManager));
            Downloads.SetActive(false);
            BrowseDownloadItemHandler item = Downloads.GetComponentInChildren<BrowseDownloadItemHandler>(true);
            item.m_ControllerPanel = PlayerView;
            item.restart = Add(item.transform.parent.gameObject, "Restart", typeof(Image), typeof(BrowseDownloadRestart));
            item.restart.GetComponent<BrowseDownloadRestart>().background = item.GetComponent<Image>();
            item.restart.SetActive(false);
            // The list's key back to its root, the site folders.
            BrowserButton(Downloads, "Root").GetComponent<Button>().onClick.AddListener(Downloads.GetComponent<BrowseDownloadManager>().GoRootPath);

            DownloadsDrop = Add(BrowserPage, "BrowseDownloadsDrop");
            DownloadsDrop.SetActive(false);
            Add(Add(DownloadsDrop, "Definite", typeof(TextColoredButton)), "Text", typeof(Text));
            Add(Add(DownloadsDrop, "Negative", typeof(TextColoredButton)), "Text", typeof(Text));
            DownloadsDrop.AddComponent<BrowseDownloadsDrop>().downloadManager = Downloads.GetComponent<BrowseDownloadManager>();

            // The page's tabs for the list and the location (mutex buttons): the list's shows it while selected; the
            // location's only hides it when unselected (DownloadPathManager shows it).
            DownloadsTab = BrowserTab("DownloadContentButton", "MainDownloadContentName", Downloads);
            DownloadPath = BrowserPage.transform.Find("BrowserSetting/DownloadSetting").gameObject;
            DownloadPath.SetActive(false);
            DownloadPathButton = Add(BrowserPage, "DownloadSettingButton", typeof(BrowserMutexButton));
            Label(DownloadPathButton, "MainDownloadSettingsName");
            DownloadPathButton.GetComponent<BrowserMutexButton>().onUnselect.AddListener(() => DownloadPath.SetActive(false));
            BuildDownloadPath(DownloadPath);
        }

        // The browser's location setting: the box, and DownloadPathManager on the button's first and second click.
        private static void BuildDownloadPath(GameObject panel)
        {
            BuildDownloadPathBox(panel);
            DownloadPathManager manager = panel.AddComponent<DownloadPathManager>();
            manager.pathSetContext = DownloadPathButton.GetComponentInChildren<Text>(true);
            DownloadPathButton.GetComponent<BrowserMutexButton>().onClick.AddListener(manager.OnClick);
        }

        // The location box under panel (DownloadItemsDisplay on it): the breadcrumb (DownloadPathController with its field
        // template), the grid of the current folder's sub-folders (DownloadPathSettingContent with its row template) and
        // the MMDownload marker.
        public static void BuildDownloadPathBox(GameObject panel)
        {
            GameObject field = Add(panel, "AddressField", typeof(RectTransform));
            field.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 40);
            GameObject fieldTemplate = Add(panel, "FieldTemplate", typeof(RectTransform), typeof(Image), typeof(Button));
            fieldTemplate.SetActive(false);
            TextFit(fieldTemplate, "Text");
            DownloadPathField fieldScript = fieldTemplate.AddComponent<DownloadPathField>();
            fieldScript.arrowTemplate = Add(fieldTemplate, "Arrow", typeof(Image));
            fieldScript.controllerObject = field;

            GameObject scroll = Add(panel, "Scroll View", typeof(RectTransform), typeof(ScrollRect));
            GameObject grid = Add(scroll, "Content", typeof(GridLayoutGroup));
            GridLayoutGroup layout = grid.GetComponent<GridLayoutGroup>();
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            layout.constraintCount = 4;
            layout.cellSize = new Vector2(150, 60);
            GameObject itemTemplate = Add(scroll, "Template", typeof(Image), typeof(Button));
            itemTemplate.SetActive(false);
            itemTemplate.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 60);
            TextFit(Add(itemTemplate, "Strip", typeof(TextRolling)), "Text");
            itemTemplate.AddComponent<DownloadItemHandler>().addressField = field;
            DownloadPathSettingContent contents = grid.AddComponent<DownloadPathSettingContent>();
            contents.contentObject = grid;
            contents.template = itemTemplate;
            contents.scrollView = scroll;

            GameObject marker = Add(panel, "Selectable", typeof(Image), typeof(Button));
            Add(marker, "Image", typeof(Image));
            TextFit(Add(marker, "Strip", typeof(TextRolling)), "Text");
            DownloadSelectableItemHandler markerScript = marker.AddComponent<DownloadSelectableItemHandler>();

            DownloadPathController controller = field.AddComponent<DownloadPathController>();
            controller.selectable = marker;
            controller.buttonTemplate = fieldTemplate;
            markerScript.pathController = controller;
            panel.AddComponent<DownloadItemsDisplay>();
        }
    }
}
