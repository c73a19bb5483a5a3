/*
 * Localizes a fixed set of UI labels. On the first instance, Awake gathers every Text component
 * under this object, inactive ones included. It keeps those tagged "ItemsTitle" whose object name
 * equals one of the key strings and stores them in a static dictionary from name to Text. Start,
 * and any later call to the static RefreshItemTitles, copy the matching strings from
 * MenuOptionString.m_CurrentLanguage into those labels, so after a language switch
 * RefreshItemTitles must run again for the labels to change. A key with no matching label is
 * skipped without notice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VrPlayer.Library;

namespace VrPlayer.Front
{
    /// <summary>
    /// Each key below must equal the GameObject name of a Text in the scene; its value is an object
    /// name, not display text.
    /// </summary>
    internal class ItemsTitle : MonoBehaviour
    {
        //banner
        public static string panelTracks = "PanelTracksName";
        /// <summary>
        /// Keys are public and mutable, and Awake and RefreshItemTitles both read their current
        /// values, so a key changed after Awake no longer finds the label stored under the old
        /// name.
        /// </summary>
        public static string panelSetting = "PanelSettingName";
        public static string panelSubts = "PanelSubtsName";
        public static string panelSubtsCode = "PanelSubtsCodecName";
        public static string panelLoop = "PanelLoopName";
        //factoryView
        public static string factoryLanguage = "FactoryLanguageName";
        public static string factoryDownload = "FactoryDownloadName";
        public static string factoryNext = "FactoryNextName";
        //settingView    
        public static string settingBrightness = "SettingBrightnessName";
        public static string settingExchange = "SettingExchangeName";
        public static string settingKeyboard = "SettingKeyboardName";
        public static string settingMirror = "SettingMirrorName";
        public static string settingLanguage = "SettingLanguageName";
        public static string settingComfirm = "SettingComfirmName";
        public static string settingTinge = "SettingTingeName";
        public static string settingSystem = "SettingSystemName";
        public static string settingUser = "SettingUserName";
        public static string settingRatio = "SettingRatioName";
        public static string settingBackground = "SettingBackgroundName";
        public static string settingSample = "SettingSampleName";
        public static string settingContrast = "SettingContrastName";
        public static string settingHeadline = "SettingHeadlineName";
        public static string settingConfirmation = "SettingConfirmationName";
        public static string settingSampleMessName = "SettingSampleMessName";
        //mainView
        public static string mainInternet = "MainInternetName";
        public static string mainLocal = "MainLocalName";
        public static string mainVideo = "MainVideoName";
        public static string mainMediaProg = "MainInfoProgName";
        public static string mainMediaFormat = "MainInfoFormatName";
        public static string mainMediaTracks = "MainInfoTracksName";
        public static string mainMediaFrameRate = "MainInfoFrameRateName";
        public static string mainMediaResolution = "MainInfoResolutionName";
        public static string mainMediaSubtitles = "MainInfoSubtitlesName";
        public static string mainDownloadConfirmation = "MainDownloadConfirmationName";
        public static string mainBrowseHistoryConfirmation = "MainBrowseHistoryConfirmationName";
        public static string mainBrowseHistoryConfirmationNegative = "MainBrowseHistoryConfirmationNegativeName";
        /// <summary>
        /// Unlike the other keys this one is a private constant, so only this class can refer to
        /// it; it is still matched and refreshed like the rest.
        /// </summary>
        const string mainBrowseHistoryConfirmationDefinite = "MainBrowseHistoryConfirmationDefiniteName";
        public static string mainDownloadConfirmationDefinite = "MainDownloadConfirmationDefiniteName";
        public static string mainDownloadConfirmationNegative = "MainDownloadConfirmationNegativeName";
        public static string mainDownloadSettings = "MainDownloadSettingsName";
        public static string mainClearBrowsingHistory = "MainClearBrowsingHistoryName";
        public static string mainClearDownloads = "MainClearDownloadsName";
        public static string mainUserAgent = "MainUserAgentName";
        public static string mainFavorite = "MainFavoriteName";
        public static string mainDownloadContent = "MainDownloadContentName";
        public static string mainBrowsingHistory = "MainBrowsingHistoryName";
        //ScreenDrag
        public static string screenDragResetConfirmation = "ScreenDragResetConfirmationName";
        public static string screenDragDefiniteYes = "ScreenDragDefiniteYesName";
        public static string screenDragNegativeNo = "ScreenDragNegativeNoName";

        /// <summary>
        /// The tag a Text must carry to be collected; an untagged label with a valid name is
        /// ignored.
        /// </summary>
        const string titleName = "ItemsTitle";

        /// <summary>
        /// Used only during the first Awake; the kept entries live in the static dictionary below.
        /// </summary>
        Text[] titles = null;
        /// <summary>
        /// Compared with Unity's overloaded ==, so a destroyed instance counts as null and lets a
        /// new ItemsTitle take over collection.
        /// </summary>
        static ItemsTitle  instance = null;
        /// <summary>
        /// Static, so it outlives this component and is shared with the static RefreshItemTitles;
        /// it is cleared only when a new first instance initializes.
        /// </summary>
        static Dictionary<string,Text> itemsTitle = new Dictionary<string, Text>();

        void Awake()
        {
            if (instance == null)
            {
                // Passing true includes Text components on inactive objects, so labels in hidden
                // panels are localized before they are shown.
                titles = transform.GetComponentsInChildren<Text>(true);
                // Clearing removes entries left by an earlier instance, which the static
                // dictionary would otherwise keep.
                itemsTitle.Clear();

                foreach (Text title in titles)
                {
                    // Both the tag test and the name test must pass; IsItemTitle logs an error for
                    // any Text whose name is empty.
                    if (!(title.tag.Equals(titleName) && IsItemTitle(title.name)))continue;

                    // When names repeat, the first Text in hierarchy order is kept and later ones
                    // keep their scene text.
                    if(!itemsTitle.ContainsKey(title.name))
                    {
                        itemsTitle.Add(title.name, title);
                    }                    
                }

                instance = this;
            }
            else if (!instance.Equals(gameObject))
            {
                Destroy(gameObject);
            }
        }

        void Start()
        {
            // Runs after Awake and gives the first pass of localized text; the return value is
            // ignored.
            RefreshItemTitles();
        }

        /// <summary>
        /// Returns true only for a name equal to one of the key strings, compared ordinally and
        /// case-sensitively; a null or empty name logs an error and returns false.
        /// </summary>
        bool IsItemTitle(string target)
        {
            bool isItem = false;

            if (string.IsNullOrEmpty(target))
            {
                LogManager.Error("Input target unvaild");
                return isItem;
            }

            // Every key declared above appears in this chain, including the private constant, so a
            // new key must be added here as well as in RefreshItemTitles.
            if (target.Equals(panelTracks) || target.Equals(panelSetting) || target.Equals(panelSubts) ||target.Equals(panelSubtsCode)
                || target.Equals(panelLoop) || target.Equals(factoryLanguage) ||target.Equals(factoryDownload)||target.Equals(factoryNext)
                || target.Equals(settingBrightness) ||target.Equals(settingExchange)||target.Equals(settingKeyboard)||target.Equals(settingMirror) 
                || target.Equals(settingLanguage) || target.Equals(settingComfirm) || target.Equals(settingTinge) || target.Equals(settingSystem) 
                || target.Equals(settingUser) || target.Equals(settingRatio) || target.Equals(settingBackground) ||target.Equals(settingSample) 
                || target.Equals(settingSampleMessName)||target.Equals(settingContrast) ||target.Equals(settingHeadline) ||target.Equals(settingConfirmation) 
                || target.Equals(mainInternet) || target.Equals(mainLocal) || target.Equals(mainVideo) ||target.Equals(mainMediaProg) 
                || target.Equals(mainMediaFormat) ||target.Equals(mainMediaTracks) || target.Equals(mainMediaFrameRate) ||target.Equals(mainMediaResolution) 
                || target.Equals(mainMediaSubtitles) || target.Equals(mainDownloadConfirmation)||target.Equals(mainBrowseHistoryConfirmation) 
                || target.Equals(mainBrowseHistoryConfirmationNegative)||target.Equals(mainBrowseHistoryConfirmationDefinite)||target.Equals(mainDownloadConfirmationDefinite) 
                || target.Equals(mainDownloadConfirmationNegative)||target.Equals(mainDownloadSettings) || target.Equals(mainClearBrowsingHistory)||target.Equals(mainClearDownloads) 
                || target.Equals(mainUserAgent) || target.Equals(mainFavorite) || target.Equals(mainDownloadContent) || target.Equals(mainBrowsingHistory) 
                || target.Equals(screenDragResetConfirmation)||target.Equals(screenDragDefiniteYes) || target.Equals(screenDragNegativeNo))
            {
                isItem = true;
            }
            else
            {
                isItem = false;
            }

            return isItem;
        }

        public static bool RefreshItemTitles()
        {
            // Returns false and changes nothing until an instance has collected labels, for
            // example when called before any ItemsTitle has run Awake.
            if (instance == null)
            {
                LogManager.Error("ItemsTitle isn't instanced");
                return false;
            }

            Text title;

            // Each lookup is independent, so a label missing from the dictionary leaves the others
            // unaffected. The track string also fills mainMediaTracks below.
            if (itemsTitle.TryGetValue(panelTracks, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.track;
            }

            if (itemsTitle.TryGetValue(panelSetting, out title))
            {
                // The setting string also fills settingHeadline.
                title.text = MenuOptionString.m_CurrentLanguage.setting;
            }

            if(itemsTitle.TryGetValue(panelSubts, out title))
            {
                // The subtitle string also fills mainMediaSubtitles.
                title.text = MenuOptionString.m_CurrentLanguage.subtitle;
            }

            if (itemsTitle.TryGetValue(panelSubtsCode, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.subtCode;
            }

            if (itemsTitle.TryGetValue(panelLoop, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.loop;
            }

            if (itemsTitle.TryGetValue(factoryLanguage, out title))
            {
                // factoryLanguage and settingLanguage both show the language string.
                title.text = MenuOptionString.m_CurrentLanguage.language;
            }

            if (itemsTitle.TryGetValue(factoryNext, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.next;
            }

            if (itemsTitle.TryGetValue(factoryDownload, out title))
            {
                // The download key is filled with the setDownloadPath entry.
                title.text = MenuOptionString.m_CurrentLanguage.setDownloadPath;
            }

            if (itemsTitle.TryGetValue(settingBrightness, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.brightness;
            }

            if (itemsTitle.TryGetValue(settingExchange, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.exchange;
            }

            if (itemsTitle.TryGetValue(settingKeyboard, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.keyboard;
            }

            if (itemsTitle.TryGetValue(settingMirror, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.mirror;
            }

            if (itemsTitle.TryGetValue(settingLanguage, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.language;
            }

            // settingComfirm shows the setUser string.
            if (itemsTitle.TryGetValue(settingComfirm, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.setUser;
            }

            if (itemsTitle.TryGetValue(settingTinge, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.tinge;
            }

            if (itemsTitle.TryGetValue(settingSystem, out title))
            {
                // settingSystem and settingUser take systemDefault and loadUser, the two choices
                // shown side by side.
                title.text = MenuOptionString.m_CurrentLanguage.systemDefault;
            }

            if (itemsTitle.TryGetValue(settingUser, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.loadUser;
            }

            if (itemsTitle.TryGetValue(settingRatio, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.ratio;
            }

            if (itemsTitle.TryGetValue(settingBackground, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.background;
            }

            if (itemsTitle.TryGetValue(settingSample, out title))
            {
                // settingSample uses the sampling entry, while settingSampleMessName below shows
                // rebootValid.
                title.text = MenuOptionString.m_CurrentLanguage.sampling;
            }

            if (itemsTitle.TryGetValue(settingContrast, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.contrast;
            }

            if (itemsTitle.TryGetValue(settingHeadline, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.setting;
            }

            if (itemsTitle.TryGetValue(settingConfirmation, out title))
            {
                // The confirmation prompt shows the restoreFactory text.
                title.text = MenuOptionString.m_CurrentLanguage.restoreFactory;
            }

            if (itemsTitle.TryGetValue(settingSampleMessName, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.rebootValid;
            }

            if (itemsTitle.TryGetValue(mainInternet, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.internet;
            }

            if (itemsTitle.TryGetValue(mainLocal, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.local;
            }

            if (itemsTitle.TryGetValue(mainVideo, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.video;
            }

            if (itemsTitle.TryGetValue(mainMediaProg, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.program;
            }

            if (itemsTitle.TryGetValue(mainMediaFormat, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.format;
            }

            if (itemsTitle.TryGetValue(mainMediaTracks, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.track;
            }

            if (itemsTitle.TryGetValue(mainMediaFrameRate, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.frameRate;
            }

            if (itemsTitle.TryGetValue(mainMediaResolution, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.resolution;
            }

            if (itemsTitle.TryGetValue(mainMediaSubtitles, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.subtitle;
            }

            if (itemsTitle.TryGetValue(mainDownloadConfirmation, out title))
            {
                // The confirmation prompts use the *Context strings, while the shorter
                // clearDownload and clearHistory entries label the buttons below.
                title.text = MenuOptionString.m_CurrentLanguage.clearDownloadContext;
            }

            if (itemsTitle.TryGetValue(mainBrowseHistoryConfirmation, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.clearBrowseContext;
            }

            if (itemsTitle.TryGetValue(mainDownloadSettings, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.downloadSetting;
            }

            if (itemsTitle.TryGetValue(mainClearBrowsingHistory, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.clearHistory;
            }

            if (itemsTitle.TryGetValue(mainClearDownloads, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.clearDownload;
            }

            if (itemsTitle.TryGetValue(mainUserAgent, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.userAgent;
            }

            if (itemsTitle.TryGetValue(mainFavorite, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.favorite;
            }

            if (itemsTitle.TryGetValue(mainDownloadContent, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.downloadContent;
            }

            if (itemsTitle.TryGetValue(mainBrowsingHistory, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.browseHistory;
            }

            if (itemsTitle.TryGetValue(screenDragResetConfirmation, out title))
            {
                // The screen-drag, browse-history and download confirmations each have a yes label
                // and a no label, and all six are filled from the same two strings.
                title.text = MenuOptionString.m_CurrentLanguage.resetScreen;
            }

            if (itemsTitle.TryGetValue(screenDragDefiniteYes, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.yes;
            }

            if (itemsTitle.TryGetValue(screenDragNegativeNo, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.no;
            }

            // These assignments come after the screen-drag pair, but order does not matter because
            // each key is written once.
            if (itemsTitle.TryGetValue(mainBrowseHistoryConfirmationDefinite, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.yes;
            }

            if (itemsTitle.TryGetValue(mainBrowseHistoryConfirmationNegative, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.no;
            }

            if (itemsTitle.TryGetValue(mainDownloadConfirmationDefinite, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.yes;
            }

            if (itemsTitle.TryGetValue(mainDownloadConfirmationNegative, out title))
            {
                title.text = MenuOptionString.m_CurrentLanguage.no;
            }

            // True means the pass ran, not that any label was found.
            return true;
        }
    }
}
