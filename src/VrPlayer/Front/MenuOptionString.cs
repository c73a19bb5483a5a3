/*
 * Holds the localized strings for the current UI language in the static m_CurrentLanguage and
 * switches them on request. The static constructor runs before first use: it reads the supported
 * language list, loads the English JSON, fills m_CurrentLanguage from it, and builds mappingTable
 * from the LanguageType names. ChooseLanguage checks a name against both LanguageType and the
 * supported list, reloads the matching JSON through SimpleJsonWrapper and copies every field
 * again, falling back to English. ItemsTitle labels take up the new text when RefreshItemTitles
 * runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Newtonsoft.Json.Linq;

namespace VrPlayer.Front
{
    //set default language string
    public static class MenuOptionString
    {
        /// <summary>
        /// SetCurrentLanguage updates this field by field and never assigns a new value, and
        /// readers such as ItemsTitle get the new text on their next read.
        /// </summary>
        public static OptionString m_CurrentLanguage;

        /// <summary>
        /// Filled once in the static constructor; VaildLanguage needs it to be non-null.
        /// </summary>
        public static string[] supportLanguages = null;

        /// <summary>
        /// Changes only after ChooseLanguage succeeds; GetCurrentLangType and GetCurrentLanguageMap
        /// report it.
        /// </summary>
        static LanguageType currentLan = LanguageType.English;

        const string localization = "Localization";

        /// <summary>
        /// Maps each LanguageType name to the text stored under its lowercased name in the English
        /// JSON; for example, key "English" holds that JSON's "english" entry. It is built once and
        /// not updated when the language changes.
        /// </summary>
        public static Dictionary<string,string> mappingTable = new Dictionary<string, string>();

        /// <summary>
        /// supportLanguages is still null at this point, so the check loads it, and currentLan is
        /// set to English to match the JSON loaded next.
        /// </summary>
        static MenuOptionString()
        {
            if (supportLanguages == null)
            {
                supportLanguages = SimpleJsonWrapper.GetSupportLanguages();
            }

            currentLan = LanguageType.English;

            // Enum names are unique, so the Dictionary.Add below cannot hit a duplicate key.
            string[] enableLanguages = Enum.GetNames(typeof(LanguageType));

            JObject language = SimpleJsonWrapper.GetLanguageJson(currentLan);

            for (int i = 0; i < enableLanguages.Length; i++)
            {
                // A type name with no lowercased entry in the JSON maps to null, because a missing
                // JObject key yields null and the string cast passes it through.
                mappingTable.Add(enableLanguages[i], (string)language[enableLanguages[i].ToLower()]);
            }

            SetCurrentLanguage(language);
        }

        public static string GetVarName(Expression<Func<string, string>> exp)
        {
            // The lambda body must be a member access: x => obj.yes returns "yes", and any other
            // body throws InvalidCastException on this cast.
            var body = (MemberExpression)exp.Body;
            return body.Member.Name;
        }

        /// <summary>
        /// Each field is read by its own JSON key, so a missing key sets only that field to null.
        /// </summary>
        public static void SetCurrentLanguage(JObject language)
        {
            m_CurrentLanguage.factorySetting =  (string)language["factorySetting"];
            m_CurrentLanguage.language = (string)language["language"];
            m_CurrentLanguage.setUser = (string)language["setUser"];
            m_CurrentLanguage.recent = (string)language["recent"];
            m_CurrentLanguage.local = (string)language["local"];
            m_CurrentLanguage.lan = (string)language["lan"];
            m_CurrentLanguage.internet = (string)language["internet"];
            m_CurrentLanguage.setting = (string)language["setting"];
            m_CurrentLanguage.address = (string)language["address"];
            m_CurrentLanguage.brightness = (string)language["brightness"];
            m_CurrentLanguage.tinge = (string)language["tinge"];
            m_CurrentLanguage.contrast = (string)language["contrast"];
            m_CurrentLanguage.sampling = (string)language["sampling"];
            m_CurrentLanguage.exchange = (string)language["exchange"];
            m_CurrentLanguage.ratio = (string)language["ratio"];
            m_CurrentLanguage.background = (string)language["background"];
            m_CurrentLanguage.loadUser = (string)language["loadUser"];
            m_CurrentLanguage.systemDefault = (string)language["systemDefault"];
            m_CurrentLanguage.addressContext= (string)language["addressContext"];
            m_CurrentLanguage.english = (string)language["english"];
            m_CurrentLanguage.chinese = (string)language["chinese"];
            m_CurrentLanguage.japanese = (string)language["japanese"];
            m_CurrentLanguage.french = (string)language["french"];
            m_CurrentLanguage.german = (string)language["german"];
            m_CurrentLanguage.russian = (string)language["russian"];
            m_CurrentLanguage.title = (string)language["title"];
            m_CurrentLanguage.exchangeTop = (string)language["exchangeTop"];
            m_CurrentLanguage.exchangeLeft = (string)language["exchangeLeft"];
            m_CurrentLanguage.exchangeNone = (string)language["exchangeNone"];
            m_CurrentLanguage.file = (string)language["file"];
            m_CurrentLanguage.track = (string)language["track"];
            m_CurrentLanguage.subtitle = (string)language["subtitle"];
            m_CurrentLanguage.subtCode = (string)language["subtCode"];
            m_CurrentLanguage.loop = (string)language["loop"];
            m_CurrentLanguage.none = (string)language["none"];
            m_CurrentLanguage.single = (string)language["single"];
            m_CurrentLanguage.order = (string)language["order"];
            m_CurrentLanguage.program = (string)language["program"];
            m_CurrentLanguage.frameRate = (string)language["frameRate"];
            m_CurrentLanguage.format = (string)language["format"];
            m_CurrentLanguage.resolution = (string)language["resolution"];
            m_CurrentLanguage.auto = (string)language["auto"];
            m_CurrentLanguage.restoreFactory = (string)language["restoreFactory"];
            m_CurrentLanguage.rebootValid = (string)language["rebootValid"];
            m_CurrentLanguage.seafloor = (string)language["seafloor"];
            m_CurrentLanguage.courtyard = (string)language["courtyard"];
            m_CurrentLanguage.garden = (string)language["garden"];
            m_CurrentLanguage.house = (string)language["house"];
            m_CurrentLanguage.island = (string)language["island"];
            m_CurrentLanguage.seaboard = (string)language["seaboard"];
            m_CurrentLanguage.snowfield = (string)language["snowfield"];
            m_CurrentLanguage.villageModel = (string)language["villageModel"];
            m_CurrentLanguage.black = (string)language["black"];
            m_CurrentLanguage.borderPrompt =(string)language["borderPrompt"];
            m_CurrentLanguage.filePrompt= (string)language["filePrompt"];
            m_CurrentLanguage.favorite = (string)language["favorite"];
            m_CurrentLanguage.downloadContent = (string)language["downloadContent"];
            m_CurrentLanguage.browseHistory = (string)language["browseHistory"];
            m_CurrentLanguage.downloadSetting = (string)language["downloadSetting"];
            m_CurrentLanguage.clearHistory = (string)language["clearHistory"];
            m_CurrentLanguage.clearDownload = (string)language["clearDownload"];
            m_CurrentLanguage.userAgent = (string)language["userAgent"];
            m_CurrentLanguage.clearBrowseContext = (string)language["clearBrowseContext"];
            m_CurrentLanguage.clearDownloadContext = (string)language["clearDownloadContext"];
            m_CurrentLanguage.confirm = (string)language["confirm"];
            m_CurrentLanguage.setDownloadPath = (string)language["setDownloadPath"];
            m_CurrentLanguage.next = (string)language["next"];
            m_CurrentLanguage.downloadPrompt = (string)language["downloadPrompt"];
            m_CurrentLanguage.keyboard = (string)language["keyboard"];
            m_CurrentLanguage.fileDownload= (string)language["fileDownload"];
            m_CurrentLanguage.mirror = (string)language["mirror"];
            m_CurrentLanguage.openMirrorPrompt = (string)language["openMirrorPrompt"];
            m_CurrentLanguage.closeMirrorPrompt = (string)language["closeMirrorPrompt"];
            m_CurrentLanguage.resetScreen = (string)language["resetScreen"];
            m_CurrentLanguage.yes = (string)language["yes"];
            m_CurrentLanguage.no = (string)language["no"];
            m_CurrentLanguage.video = (string)language["video"];
        }

        public static LanguageType GetLanguageType(string language)
        {
            LanguageType type = LanguageType.English;

            // Parsing happens only after validation, so Enum.Parse never sees an unknown name here
            // and anything invalid yields English.
            if(VaildLanguage(language))
            {
                type = (LanguageType)Enum.Parse(typeof(LanguageType), language);
            }

            return type;
        }

        public static bool VaildLanguage(string language)
        {
            // Matching is exact and case-sensitive: the name must be a LanguageType member and
            // must also appear in supportLanguages.
            List<string> languages = new List<string>(Enum.GetNames(typeof(LanguageType)));

            if (!languages.Contains(language))
            {
                return false;
            }

            if (!new List<string>(supportLanguages).Contains(language))
            {
                return false;
            }

            return true;
        }

        public static void ChooseLanguage(string language)
        {
            // A null or empty name changes nothing, not even the fallback to English.
            if (!string.IsNullOrEmpty(language))
            {
                if (VaildLanguage(language))
                {
                    // GetLanguageType repeats the validation, and since that check has passed, it
                    // returns the requested type.
                    LanguageType type = GetLanguageType(language);

                    // If loading the JSON or copying its fields throws, currentLan is not updated.
                    SetCurrentLanguage(SimpleJsonWrapper.GetLanguageJson(type));
                    currentLan = type;
                }
                else
                {
                    // Unknown or unsupported names fall back to English, which is reloaded even
                    // when it is already active.
                    SetCurrentLanguage(SimpleJsonWrapper.GetLanguageJson(LanguageType.English));
                    currentLan = LanguageType.English;
                }
            }
        }

        public static void ChooseLanguage(LanguageType type)
        {
            // Goes through the string overload, so a defined type missing from supportLanguages
            // still ends up as English.
            ChooseLanguage(type.ToString());
        }

        public static LanguageType GetCurrentLangType()
        {
            return currentLan;
        }

        public static string GetLanguageMap(LanguageType type)
        {
            string map = string.Empty;

            // Every named LanguageType is in the table, so an empty result comes only from a value
            // outside the enum's named members. A hit may still be null if the JSON lacked that
            // entry.
            if (mappingTable.TryGetValue(type.ToString(), out map))
            {
                return map;
            }

            return string.Empty;
        }

        public static string GetCurrentLanguageMap()
        {
            // The text comes from the English JSON whatever language is now in use, because
            // mappingTable is built only once.
            return GetLanguageMap(currentLan);
        }
    }
}
