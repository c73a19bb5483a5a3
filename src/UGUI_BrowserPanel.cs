/*
 * Drives the toolbar of an in-scene browser: it collects its child buttons by name, routes their
 * clicks to navigation, reload, stop, favourite and mirror-view actions on the BrowserPanel under
 * browserScreen, and reflects the browser's load and address events back onto the toolbar. Each
 * finished load is written to the browse history table, overwriting an existing row once the
 * configured maximum is reached. Favourites are stored as bookmark records whose icon and
 * thumbnail files are named from a timestamp, with images that arrive late written by listeners
 * that check the address still matches. While enabled, the address label is polled every 0.1 s to
 * keep the favourite toggle in step.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Browser;
using VrPlayer.DatabaseHelper;
using VrPlayer.Library;
using System.Collections.Generic;
using VrPlayer.Views;
using VrPlayer.Input;
using VrPlayer.Environment;
using VrPlayer.Front;
using VrPlayer.Drag;

public class UGUI_BrowserPanel : MonoBehaviour {
    #region const
    const string backBtnName = "Back";
    const string forwardBtnName = "Forward";
    const string homeBtnName = "Home";
    const string goBtnName = "Go";
    const string refreshBtnName = "Refresh";
    const string stopBtnName = "Stop";
    /// <summary>
    /// Paths in this and mirrorBtnName are looked up under this transform with Transform.Find, so
    /// they must match the hierarchy.
    /// </summary>
    const string loadingName = "Left/Progress/Stop/Loading";
    const string favouriteAddBtnName = "Add";
    const string favouriteDeleteBtnName = "Delete";
    const string enableViewBtnName = "Show";
    const string disableViewBtnName = "Hide";
    const string dragBtnName = "Drag";
    const string addressBtnName = "Address"; 
    const string mirrorBtnName = "Right/Mirror";
    #endregion

    public GameObject browserScreen;
    public GameObject promptField;
    public GameObject mirrorPrompt;

    private BrowserPanel browser;
    private MirrorPromptMessage mirrorMessage;
    private Text addressContext;
    /// <summary>
    /// Holds the address and file name of the latest history entry so icon data that arrives after
    /// the load can be written to the matching file.
    /// </summary>
    private BrowseHistoryRecord m_BrowseHistory;
    /// <summary>
    /// Holds the bookmark most recently added; it is blanked on delete, and the bookmark data
    /// handlers write only while its address matches.
    /// </summary>
    private BookmarkRecord m_FavBookmark;

    /// <summary>
    /// Only the twelve names tested in CreateButtonDictionary are stored; a second button with one
    /// of those names makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, Button> m_ButtonDic = new Dictionary<string, Button>();
    /// <summary>
    /// Last address label value seen by MonitorAddress, used to spot changes.
    /// </summary>
    private string oldAddress = string.Empty;
    private GameObject loadingRotate;

    /// <summary>
    /// Last mirror state chosen from the toolbar, reapplied to the browser on each OnEnable.
    /// </summary>
    private bool m_ShowView = false;

    private Transform m_ControllerTransform;
    private Transform m_PromptTransform;
    private Transform m_ScreenTransform;

    private BrowserScreenVertexs m_ScreenVertexs;

    #region notification center
    /// <summary>
    /// Registered with NotificationCenter in Awake under this method's name; the payload must be a
    /// string address, and a hidden browser screen is shown before loading it.
    /// </summary>
    private void BrowserParamCb(Notification data)
    {
        string address = (string)data.data;
        if (browserScreen && !browserScreen.activeSelf) {
            browserScreen.SetActive(true);
        }
        BrowserSetAddress(address);
    }

    /// <summary>
    /// Updates the label first, so MonitorAddress sees the new value as already handled once
    /// SetFavouriteByDatabase has set the toggle here.
    /// </summary>
    public void BrowserSetAddress(string address)
    {
        LogManager.Info("[BrowserSetAddress] address = " + address);
        addressContext.text = address;
        browser.loadUrlAddress(address);

        SetFavouriteByDatabase(address);
    }
    #endregion

    #region url action
    private void BrowserGoBack()
    {
        browser.DisableFocus();
        browser.HandleGoBack();
    }

    private void BrowserGoForward()
    {
        browser.DisableFocus();
        browser.HandleGoForward();
    }

    private void BrowserGoHome()
    {
        browser.DisableFocus();
        browser.loadUrlAddress(EnvironmentVariable.homePageAddress);
    }

    /// <summary>
    /// Runs on every finished load, including while the panel is disabled. If the record returned
    /// for GetFirstRecordByTime(false) has the same trimmed address, only its timestamp is
    /// refreshed and no files are written. Otherwise a new entry is made; when the table already
    /// holds BROWSER_HISTORY_MAX rows (for example 100 of 100), the record returned for true has
    /// its thumbnail deleted and its row overwritten by reusing its Id, so the count stays at the
    /// maximum.
    /// </summary>
    private void BrowserHistoryHandler(string address)
    {
        string dateTime = VrPlayer.Library.Library.System_GetAccurateTime();
        string headline = browser.GetBrowseHeadline();
        byte[] iconData = browser.GetIconData();
        byte[] thumbnailPNG = browser.GetShortcutPNG();

        BrowseHistoryRecord firsthistory = DatabaseHelper.BrowseHistory_GetFirstRecordByTime(false);
        BrowseHistoryRecord deleteHistory = null;
        int count = -1;

        BrowseHistoryRecord newhistory = new BrowseHistoryRecord() {
            Address = address,
            Headline = headline,
            DateAndTime = dateTime,
            ThumbnailPath = dateTime + ".png",
        };

        // Set before the branch so BrowserIconDataHandler matches later icon data against this
        // load whichever branch runs.
        m_BrowseHistory.Address = address;
        m_BrowseHistory.Headline = headline;
        m_BrowseHistory.DateAndTime = dateTime;
        m_BrowseHistory.ThumbnailPath = dateTime + ".png";

        if ((firsthistory != null) && firsthistory.Address.Trim()
            .Equals(address.Trim())) {
            firsthistory.DateAndTime = dateTime;
            DatabaseHelper.BrowseHistory_UpdateRecord(firsthistory);
        } else {
            count = DatabaseHelper.BrowseHistory_GetRecordSize();
            if (count >= SystemDefaultConfig.BROWSER_HISTORY_MAX) {
                deleteHistory = DatabaseHelper.BrowseHistory_GetFirstRecordByTime(true);
                ThumbnailHelper.instance.DeleteThumbnailHistory(deleteHistory.ThumbnailPath);

                // Reusing the Id makes the update replace that row instead of adding one.
                newhistory.Id = deleteHistory.Id;
                DatabaseHelper.BrowseHistory_UpdateRecord(newhistory);
            } else {
                DatabaseHelper.BrowseHistory_InsertRecord(newhistory);
            }

            if (iconData != null) {
                ThumbnailHelper.instance.WriteIconHistory(iconData, newhistory.ThumbnailPath);
            } else {
                // Removing before adding keeps the handler subscribed only once across repeated
                // loads without an icon.
                browser.iconDataEvent.RemoveListener(BrowserIconDataHandler);
                browser.iconDataEvent.AddListener(BrowserIconDataHandler);
            }

            if (thumbnailPNG != null) {
                ThumbnailHelper.instance.WriteThumbnailHistory(thumbnailPNG, newhistory.ThumbnailPath);
            }
        }
    }

    /// <summary>
    /// Ignores an empty address, the home page and an address already bookmarked. Images present
    /// now are written at once; the three listeners are then attached so images that arrive later,
    /// or again, are written under the same file name until navigation leaves this address.
    /// </summary>
    private void BrowserAddFavourite()
    {
        BookmarkRecord existing = null;
        string dateTime = VrPlayer.Library.Library.System_GetAccurateTime();
        string address = browser.GetCurrentAddress();

        if (string.IsNullOrEmpty(address) || address.Equals(EnvironmentVariable.homePageAddress)) {
            return;
        }

        existing = DatabaseHelper.Bookmark_GetRecordByAddress(address);
        if (existing != null) {
            return;
        }

        byte[] thumbnailPNG = browser.GetShortcutPNG();
        byte[] iconData = browser.GetIconData();

        // Clearing first keeps a single subscription if a favourite is added while listeners from
        // an earlier one are still attached.
        browser.iconDataEvent.RemoveListener(BookmarkIconDataHandler);
        browser.thumbDataEvent.RemoveListener(BookmarkThumbDataHandler);
        browser.addressHasChanged.RemoveListener(BookmarkAddressChangeDataHandler);

        BookmarkRecord record = new BookmarkRecord()
        {
            Address = address,
            Headline = browser.GetBrowseHeadline(),
            DateAndTime = dateTime,
            ThumbnailPath = dateTime + ".png"
        };

        // Copied into the shared record because the late data handlers read the file name from
        // m_FavBookmark, not from the inserted record.
        m_FavBookmark.Address = record.Address;
        m_FavBookmark.Headline = record.Headline;
        m_FavBookmark.DateAndTime = record.DateAndTime;
        m_FavBookmark.ThumbnailPath = record.ThumbnailPath;

        DatabaseHelper.Bookmark_InsertRecord(record);

        if (thumbnailPNG != null) {
            ThumbnailHelper.instance.WriteThumbnailBookmark(thumbnailPNG, record.ThumbnailPath);
        }

        if (iconData != null) {
            ThumbnailHelper.instance.WriteIconBookmark(iconData, record.ThumbnailPath);
        }

        browser.iconDataEvent.AddListener(BookmarkIconDataHandler);
        browser.thumbDataEvent.AddListener(BookmarkThumbDataHandler);
        browser.addressHasChanged.AddListener(BookmarkAddressChangeDataHandler);
        SetFavouriteBtn(true);
    }

    /// <summary>
    /// Uses the same guards as adding; listeners are dropped before the files are deleted so a late
    /// image callback cannot write them back, and the shared record is blanked so the handlers no
    /// longer match.
    /// </summary>
    private void BrowserDeleteFavourite()
    {
        string currentAddress = browser.GetCurrentAddress();
        BookmarkRecord record = null;

        if (string.IsNullOrEmpty(currentAddress) || currentAddress
            .Equals(EnvironmentVariable.homePageAddress)) {
            return;
        }

        record = DatabaseHelper.Bookmark_GetRecordByAddress(currentAddress);
        if (record == null ) {
            return;
        }

        browser.iconDataEvent.RemoveListener(BookmarkIconDataHandler);
        browser.thumbDataEvent.RemoveListener(BookmarkThumbDataHandler);
        browser.addressHasChanged.RemoveListener(BookmarkAddressChangeDataHandler);

        ThumbnailHelper.instance.DeleteThumbnailBookmark(record.ThumbnailPath);
        ThumbnailHelper.instance.DeleteIconBookmark(record.ThumbnailPath);
        DatabaseHelper.Bookmark_DeleteRecord(record);

        m_FavBookmark.Address = string.Empty;
        m_FavBookmark.Headline = string.Empty;
        m_FavBookmark.DateAndTime = string.Empty;
        m_FavBookmark.ThumbnailPath = string.Empty;
        SetFavouriteBtn(false);
    }

    /// <summary>
    /// Drops all pending bookmark listeners once the browser moves to any address other than the
    /// bookmarked one, or when no bookmark is pending.
    /// </summary>
    private void BookmarkAddressChangeDataHandler(string address, string headline)
    {
        if (string.IsNullOrEmpty(m_FavBookmark.Address) || !m_FavBookmark.Address
            .Equals(address)) {
            browser.iconDataEvent.RemoveListener(BookmarkIconDataHandler);
            browser.thumbDataEvent.RemoveListener(BookmarkThumbDataHandler);
            browser.addressHasChanged.RemoveListener(BookmarkAddressChangeDataHandler);
        }
    }

    /// <summary>
    /// Writes the late icon only for the bookmarked address and non-null data, then unsubscribes
    /// itself so it runs once per favourite.
    /// </summary>
    private void BookmarkIconDataHandler(string address, byte[] data)
    {
        Debug.Log("-- BookmarkIconDataHandler m_FavBookmark.Address = " + m_FavBookmark.Address + " address = " + address);
        if (!string.IsNullOrEmpty(m_FavBookmark.Address) && m_FavBookmark.Address
            .Equals(address) && data != null) {
            Debug.Log("----- BookmarkIconDataHandler ThumbnailPath = " + m_FavBookmark.ThumbnailPath);
            ThumbnailHelper.instance.WriteIconBookmark(data, m_FavBookmark.ThumbnailPath);
            browser.iconDataEvent.RemoveListener(BookmarkIconDataHandler);
        }
    }

    /// <summary>
    /// Same rule as the icon handler, applied to the page thumbnail.
    /// </summary>
    private void BookmarkThumbDataHandler(string address, byte[] data)
    {
        Debug.Log("-- BookmarkThumbDataHandler m_FavBookmark.Address = " + m_FavBookmark.Address + " address = " + address);
        if (!string.IsNullOrEmpty(m_FavBookmark.Address) && m_FavBookmark.Address
            .Equals(address) && data != null) {
            Debug.Log("----- BookmarkThumbDataHandler ThumbnailPath = " + m_FavBookmark.ThumbnailPath);
            ThumbnailHelper.instance.WriteThumbnailBookmark(data, m_FavBookmark.ThumbnailPath);
            browser.thumbDataEvent.RemoveListener(BookmarkThumbDataHandler);
        }
    }

    /// <summary>
    /// Clears browser focus first, as most toolbar actions do, before handing a drag context to the
    /// view root.
    /// </summary>
    private void BrowserDragScreen()
    {
        browser.DisableFocus();
        ViewRoot.instance.OnClickUi(new UGUI_ScreenDragContext());
    }

    private void BrowserAddressHandler()
    {
        browser.DisableFocus();
    }
    #endregion

    #region unity sdk function
    /// <summary>
    /// Every m_ButtonDic lookup here and in RegisterEvent throws if a named button is missing from
    /// the children, inactive ones included. The history listener is attached here rather than in
    /// OnEnable so history keeps recording while the toolbar is disabled; OnDestroy removes it.
    /// </summary>
    void Awake()
    {
        List<Button> buttons = new List<Button>();

        browser = browserScreen.GetComponentInChildren<BrowserPanel>(true);

        NotificationCenter.DefaultCenter().AddObserver(this, "BrowserParamCb");

        //Init button, text
        GetComponentsInChildren<Button>(true, buttons);
        CreateButtonDictionary(buttons);
        {
            addressContext = m_ButtonDic[addressBtnName].GetComponentInChildren<Text>(true);
            loadingRotate = transform.Find(loadingName).gameObject;
        }

        browser.addressLoadEnd.AddListener(BrowserHistoryHandler);
        
        m_BrowseHistory = new BrowseHistoryRecord();
        m_FavBookmark = new BookmarkRecord();
        mirrorMessage = mirrorPrompt.GetComponent<MirrorPromptMessage>();

        m_ScreenTransform = browserScreen.transform.Find("MainScreen");
        m_ControllerTransform = this.transform;
        m_PromptTransform = promptField.GetComponent<Transform>();
        m_ScreenVertexs = browserScreen.GetComponentInChildren<BrowserScreenVertexs>();

        // The mirror button is kept hidden; nothing else in this class turns it back on.
        transform.Find(mirrorBtnName).gameObject.SetActive(false);
    }

    /// <summary>
    /// Stays subscribed after use and can fire for any page, so it writes only when the address
    /// matches the latest history entry and data is non-null.
    /// </summary>
    private void BrowserIconDataHandler(string address, byte[] data)
    {
        Debug.Log("address = " + address + " m_BrowseHistory.Address = " + m_BrowseHistory.Address
            + " ThumbnailPath = " + m_BrowseHistory.ThumbnailPath + " data = " + (data != null && data.Length > 0));
        if (!string.IsNullOrEmpty(m_BrowseHistory.Address) && m_BrowseHistory.Address
            .Equals(address) && data != null) {
            ThumbnailHelper.instance.WriteIconHistory(data, m_BrowseHistory.ThumbnailPath);
        }
    }

    void OnDestroy()
    {
        browser.addressLoadEnd.RemoveListener(BrowserHistoryHandler);
        DestroyButtonDictionary();
    }
    #endregion

    #region button utils
    /// <summary>
    /// Matching is by exact GameObject name; buttons with other names are ignored.
    /// </summary>
    private void CreateButtonDictionary(List<Button> buttons)
    {
        foreach (Button btn in buttons) {
            if (btn.name.Equals(backBtnName)       ||
                btn.name.Equals(forwardBtnName)    ||
                btn.name.Equals(homeBtnName)       ||
                btn.name.Equals(dragBtnName)       ||
                btn.name.Equals(goBtnName)         ||
                btn.name.Equals(refreshBtnName)    ||
                btn.name.Equals(stopBtnName)       ||
                btn.name.Equals(addressBtnName)    ||
                btn.name.Equals(favouriteAddBtnName) ||
                btn.name.Equals(favouriteDeleteBtnName) ||
                btn.name.Equals(enableViewBtnName) ||
                btn.name.Equals(disableViewBtnName)) {
                m_ButtonDic.Add(btn.name, btn);
            }
        }
    }

    private void DestroyButtonDictionary()
    {
        m_ButtonDic.Clear();
    }

    /// <summary>
    /// Must stay an exact mirror of UnRegisterEvent, since OnEnable and OnDisable call them in
    /// pairs and an unmatched add would fire twice after re-enabling.
    /// </summary>
    private void RegisterEvent()
    { 
        m_ButtonDic[backBtnName].onClick.AddListener(BrowserGoBack);
        m_ButtonDic[forwardBtnName].onClick.AddListener(BrowserGoForward);
        m_ButtonDic[homeBtnName].onClick.AddListener(BrowserGoHome);
        m_ButtonDic[dragBtnName].onClick.AddListener(BrowserDragScreen);

        m_ButtonDic[goBtnName].onClick.AddListener(BrowserGoLoadAddress);
        m_ButtonDic[refreshBtnName].onClick.AddListener(BrowserRefreshAddress);
        m_ButtonDic[stopBtnName].onClick.AddListener(BrowserStopRefresh);

        m_ButtonDic[addressBtnName].onClick.AddListener(BrowserAddressHandler);
        m_ButtonDic[favouriteAddBtnName].onClick.AddListener(BrowserAddFavourite);
        m_ButtonDic[favouriteDeleteBtnName].onClick.AddListener(BrowserDeleteFavourite);

        m_ButtonDic[enableViewBtnName].onClick.AddListener(BrowserShowViewer);
        m_ButtonDic[disableViewBtnName].onClick.AddListener(BrowserHideViewer);
    }
        
    /// <summary>
    /// Moves the Show button to the front so the next click reverses this, records the state for
    /// OnEnable and shows the localized prompt.
    /// </summary>
    public void BrowserPanelHide()
    {
        SetMirrorViewer(true);
        m_ShowView = true;

        mirrorMessage.DisplayMessage(MenuOptionString.m_CurrentLanguage.openMirrorPrompt);
    }

    public void BrowserPanelShow()
    {
        SetMirrorViewer(false);
        m_ShowView = false;

        mirrorMessage.DisplayMessage(MenuOptionString.m_CurrentLanguage.closeMirrorPrompt);
    }

    /// <summary>
    /// The Hide button sets the toolbar state, then turns the browser's mirror viewer on.
    /// </summary>
    private void BrowserHideViewer()
    {
        BrowserPanelHide();
        browser.ShowMirrorViewer(true);
    }

    private void BrowserShowViewer()
    {
        BrowserPanelShow();
        browser.ShowMirrorViewer(false);
    }

    /// <summary>
    /// Buttons are toggled by sibling order: SetAsLastSibling draws the chosen one after its
    /// siblings, so it appears over its partner.
    /// </summary>
    private void SetMirrorViewer(bool enable)
    {
        if (enable) {
            m_ButtonDic[enableViewBtnName].transform.SetAsLastSibling();
        } else {
            m_ButtonDic[disableViewBtnName].transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Swaps to the Refresh button at once instead of waiting for AddressLoadEnd, and stops the
    /// load through the BrowserBase singleton.
    /// </summary>
    private void BrowserStopRefresh()
    {
        m_ButtonDic[refreshBtnName].transform.SetAsLastSibling();
        BrowserBase.instance.Browser_StopLoad();
    }

    private void BrowserRefreshAddress()
    {
        browser.DisableFocus();
        browser.Browser_Reload();
    }

    /// <summary>
    /// An empty label does nothing; after loading, the keyboard callbacks are released since typing
    /// has ended.
    /// </summary>
    private void BrowserGoLoadAddress()
    {
        browser.DisableFocus();

        if (!string.IsNullOrEmpty(addressContext.text)) {
            browser.loadUrlAddress(addressContext.text);
            InputMethodManager.m_Instance.UnRegisterInputCb();
        }
    }

    private void UnRegisterEvent()
    {
        m_ButtonDic[backBtnName].onClick.RemoveListener(BrowserGoBack);
        m_ButtonDic[forwardBtnName].onClick.RemoveListener(BrowserGoForward);
        m_ButtonDic[homeBtnName].onClick.RemoveListener(BrowserGoHome);
        m_ButtonDic[dragBtnName].onClick.RemoveListener(BrowserDragScreen);

        m_ButtonDic[goBtnName].onClick.RemoveListener(BrowserGoLoadAddress);
        m_ButtonDic[refreshBtnName].onClick.RemoveListener(BrowserRefreshAddress);
        m_ButtonDic[stopBtnName].onClick.RemoveListener(BrowserStopRefresh);

        m_ButtonDic[addressBtnName].onClick.RemoveListener(BrowserAddressHandler);
        m_ButtonDic[favouriteAddBtnName].onClick.RemoveListener(BrowserAddFavourite);
        m_ButtonDic[favouriteDeleteBtnName].onClick.RemoveListener(BrowserDeleteFavourite);

        m_ButtonDic[enableViewBtnName].onClick.RemoveListener(BrowserShowViewer);
        m_ButtonDic[disableViewBtnName].onClick.RemoveListener(BrowserHideViewer);
    }

    /// <summary>
    /// The input method sends a count of characters to erase plus replacement text; for example
    /// length 3 and "abc" send three backspaces, then the three letters.
    /// </summary>
    private void KeyboardInput(string context, int length)
    {
        BrowserBase.instance.Browser_SendNBackspace(length);
        if (!string.IsNullOrEmpty(context)) {
            BrowserBase.instance.Browser_SendInputContext(context);
        }
    }

    /// <summary>
    /// Called when a field inside the page gains or loses focus; on focus the keyboard starts with
    /// the field's text and feeds KeyboardInput and EndInputHandler.
    /// </summary>
    private void FocusEditorHandler(bool focus, string initText)
    {
        if (focus) {
			InputMethodManager.m_Instance.RegisterInputCb(KeyboardInput, EndInputHandler, initText);
        } else {
			InputMethodManager.m_Instance.UnRegisterInputCb();
        }
    }

    /// <summary>
    /// The typed text is already sent by KeyboardInput, so finishing only submits with Enter.
    /// </summary>
    private void EndInputHandler(string context)
    {
        BrowserBase.instance.Browser_SendEnter();
    }

    /// <summary>
    /// Places the toolbar above the screen's top edge and the prompt below its bottom edge along
    /// the screen's own up direction. Example: top (0,2,5) and bottom (0,0,5) give dir (0,1,0), so
    /// the toolbar sits browserPanelResetDelta units above the top.
    /// </summary>
    private void UpdatePosition()
    {
        Vector3 top = m_ScreenVertexs.middleTopBack;
        Vector3 bottom = m_ScreenVertexs.middleBottonBack;
        Vector3 dir = (top - bottom).normalized;
        Debug.Log (" point " + m_ScreenTransform.position + top + bottom + " dir " + dir);	
        
        m_ControllerTransform.position = top + RelativePositionMap.browserPanelResetDelta * dir;
        m_PromptTransform.position = bottom - RelativePositionMap.browserPromptDistanceDelta * dir;
    }

    void OnEnable()
    {
        RegisterEvent();

        browser.enableInput = true;
        browser.addressLoadStart.AddListener (AddressLoadStart);
        browser.addressHasChanged.AddListener (AddressHasChanged);
        browser.addressLoadEnd.AddListener (AddressLoadEnd);

        browser.focusEditorEvent.AddListener(FocusEditorHandler);
        

        oldAddress = addressContext.text;
        // Polls the label every 0.1 s from the first frame; CancelInvoke in OnDisable uses the
        // same name.
        InvokeRepeating ("MonitorAddress", 0, 0.1f);

        LoadStatus status = browser.GetBrowserLoadStatus();
        // Any load status other than START or END leaves the Stop and Refresh buttons and the
        // spinner as they were.
        if (status == LoadStatus.START) {
            m_ButtonDic[stopBtnName].transform.SetAsLastSibling();
            loadingRotate.gameObject.SetActive(true);
        } else if (status == LoadStatus.END) {
            m_ButtonDic[refreshBtnName].transform.SetAsLastSibling();
            loadingRotate.gameObject.SetActive(false);
        }
        browser.ShowMirrorViewer(m_ShowView);

        ChangeFavIcon(addressContext.text);

        UpdatePosition();
    }

    /// <summary>
    /// Only the label changes here; MonitorAddress updates the favourite toggle within 0.1 s.
    /// </summary>
    private void AddressHasChanged(string addr, string title)
    {
        addressContext.text = addr;
    }

    private void ChangeFavIcon(string addr)
    {
        BookmarkRecord record = DatabaseHelper.Bookmark_GetRecordByAddress(addr);

        if (record == null)
            SetFavouriteBtn(false);
        else
            SetFavouriteBtn(true);
    }

    private void SetFavouriteBtn(bool seleted)
    {
        if (!seleted) {
            m_ButtonDic[favouriteAddBtnName].transform.SetAsLastSibling();
        } else {
            m_ButtonDic[favouriteDeleteBtnName].transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// An empty address leaves the toggle unchanged. The home page brings the Delete button to the
    /// front; other addresses show Delete only when a bookmark exists.
    /// </summary>
    private void SetFavouriteByDatabase(string address)
    {
        bool isShow = false;
        BookmarkRecord record = null;

        if (!string.IsNullOrEmpty(address)) {
            isShow = address.Equals(EnvironmentVariable.homePageAddress);
            if (!isShow) {
                record = DatabaseHelper.Bookmark_GetRecordByAddress(address);

                if (record != null) {
                    isShow = true;
                } else {
                    isShow = false;
                }
            }
            SetFavouriteBtn(isShow);
        }
    }

    /// <summary>
    /// Catches label changes from any source, typed text included, and queries the database only
    /// when the value differs from the last one seen.
    /// </summary>
    private void MonitorAddress()
    {
        string curAddress = addressContext.text;
        if (!string.IsNullOrEmpty(curAddress) && !curAddress.Equals(oldAddress)) {
            SetFavouriteByDatabase(curAddress);
            oldAddress = curAddress;
        }
    }

    private void AddressLoadEnd (string address)
    {
        m_ButtonDic[refreshBtnName].transform.SetAsLastSibling();
        loadingRotate.gameObject.SetActive(false);
    }

    private void AddressLoadStart ()
    {
        m_ButtonDic[stopBtnName].transform.SetAsLastSibling();
        loadingRotate.gameObject.SetActive(true);
    }

    /// <summary>
    /// Undoes OnEnable's subscriptions and also releases any active keyboard callback so typing
    /// does not reach a hidden browser.
    /// </summary>
    void OnDisable()
    {
        UnRegisterEvent();

        browser.enableInput = false;
        browser.addressLoadStart.RemoveListener (AddressLoadStart);
        browser.addressHasChanged.RemoveListener (AddressHasChanged);
        browser.addressLoadEnd.RemoveListener (AddressLoadEnd);
        browser.focusEditorEvent.RemoveListener (FocusEditorHandler);
        InputMethodManager.m_Instance.UnRegisterInputCb();

        CancelInvoke ("MonitorAddress");
    }
    #endregion
}
