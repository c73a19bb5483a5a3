// The downloads' part of the scene: DownloadManager (first child of the canvas, so that it wakes after the start has
// made the tables and before any view), the browser page's download list with its clear box and tab, and the download
// location box in the browser settings ("BrowserSetting/DownloadSetting", which BrowserSettingSwitch hides at start and
// DownloadPathManager shows on the first click of its button).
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

            // The list: rows of site folders and files (name, file image, progress icon, address strip; delete and
            // restart keys beside it, shown on hover).
            Downloads = Add(BrowserPage, "Downloads");
            Downloads.SetActive(false);
            GameObject content = Add(Downloads, "Content", typeof(BrowseDownloadDisplayContent));
            GameObject row = Add(content, "Template");
            row.SetActive(false);
            GameObject background = Add(row, "Background", typeof(Image), typeof(Button));
            background.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 60);   // a press is a tap within its height
            Add(background, "Headline", typeof(Text));
            GameObject address = Add(background, "Address");
            Add(address, "Text", typeof(Text));
            address.AddComponent<TextRolling>().enabled = false;
            BrowseDownloadItemHandler item = background.AddComponent<BrowseDownloadItemHandler>();
            item.addressDisplay = address;
            item.m_FileImage = Add(background, "Thumbnail", typeof(Image)).GetComponent<Image>();
            item.m_FileIcon = Add(background, "Icon", typeof(Image)).GetComponent<Image>();
            item.m_ControllerPanel = PlayerView;
            item.delete = Add(row, "Delete", typeof(Image), typeof(BrowseDownloadDelete));
            item.restart = Add(row, "Restart", typeof(Image), typeof(BrowseDownloadRestart));
            item.delete.GetComponent<BrowseDownloadDelete>().background = background.GetComponent<Image>();
            item.restart.GetComponent<BrowseDownloadRestart>().background = background.GetComponent<Image>();
            item.delete.SetActive(false);
            item.restart.SetActive(false);
            Downloads.AddComponent<BrowseDownloadManager>();

            DownloadsDrop = Add(BrowserPage, "BrowseDownloadsDrop");
            DownloadsDrop.SetActive(false);
            Add(Add(DownloadsDrop, "Definite", typeof(TextColoredButton)), "Text", typeof(Text));
            Add(Add(DownloadsDrop, "Negative", typeof(TextColoredButton)), "Text", typeof(Text));
            DownloadsDrop.AddComponent<BrowseDownloadsDrop>().downloadManager = Downloads.GetComponent<BrowseDownloadManager>();

            // The page's tabs for the list and the location: a mutex button shows its panel while selected.
            DownloadsTab = DownloadsButton("DownloadContentButton", "MainDownloadContentName", Downloads);
            Transform setting = BrowserPage.transform.Find("BrowserSetting/DownloadSetting");
            DownloadPath = setting != null ? setting.gameObject : Add(Add(BrowserPage, "BrowserSetting"), "DownloadSetting");
            DownloadPath.SetActive(false);
            DownloadPathButton = DownloadsButton("DownloadSettingButton", "MainDownloadSettingsName", DownloadPath);
            BuildDownloadPath(DownloadPath);
        }

        // The download manager listens to the browser panel, which the Browser part adds in its late step.
        static partial void LinkDownloads()
        {
            DownloadManagerObject.GetComponent<DownloadManager>().browser =
                Environment.GetComponentInChildren<BrowserPanel>(true);
        }

        private static GameObject DownloadsButton(string name, string label, GameObject panel)
        {
            GameObject go = Add(BrowserPage, name, typeof(BrowserMutexButton));
            Add(go, label, typeof(Text)).tag = "ItemsTitle";
            BrowserMutexButton button = go.GetComponent<BrowserMutexButton>();
            if (panel != DownloadPath)
            {
                button.onSelect.AddListener(() => panel.SetActive(true));
            }
            button.onUnselect.AddListener(() => panel.SetActive(false));
            return go;
        }

        // The browser's location setting: the box, and DownloadPathManager on the button's first and second click.
        private static void BuildDownloadPath(GameObject panel)
        {
            BuildDownloadPathBox(panel);
            panel.AddComponent<DownloadPathManager>().pathSetContext = DownloadPathButton.GetComponentInChildren<Text>(true);
            DownloadPathButton.GetComponent<BrowserMutexButton>().onClick.AddListener(panel.GetComponent<DownloadPathManager>().OnClick);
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
            FittedText(fieldTemplate, "Text");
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
            FittedText(Add(itemTemplate, "Strip", typeof(TextRolling)), "Text");
            itemTemplate.AddComponent<DownloadItemHandler>().addressField = field;
            DownloadPathSettingContent contents = grid.AddComponent<DownloadPathSettingContent>();
            contents.contentObject = grid;
            contents.template = itemTemplate;
            contents.scrollView = scroll;

            GameObject marker = Add(panel, "Selectable", typeof(Image), typeof(Button));
            Add(marker, "Image", typeof(Image));
            FittedText(Add(marker, "Strip", typeof(TextRolling)), "Text");
            DownloadSelectableItemHandler markerScript = marker.AddComponent<DownloadSelectableItemHandler>();

            DownloadPathController controller = field.AddComponent<DownloadPathController>();
            controller.selectable = marker;
            controller.buttonTemplate = fieldTemplate;
            markerScript.pathController = controller;
            panel.AddComponent<DownloadItemsDisplay>();
        }

        // A text that ContentImmediate measures (its ContentSizeFitter beside it).
        private static void FittedText(GameObject parent, string name)
        {
            Add(parent, name, typeof(Text), typeof(ContentSizeFitter), typeof(ContentImmediate));
        }
    }
}
