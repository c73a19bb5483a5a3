/*
 * Declares the interface languages and OptionString, which holds the text of every interface label
 * as its own string field. There is no lookup by key: each label is a field, so adding a label
 * means adding a field here. One OptionString instance carries a complete set of labels.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.UGUI;
using VrPlayer.Input;
namespace VrPlayer.Front
{
    /// <summary>
    /// Members take the values 0 to 4 in declaration order, so English is 0 and Japanese is 4.
    /// </summary>
    public enum LanguageType
    {
		English,
        Russian,
		German,
		French,
        Japanese,
    }
    /// <summary>
    /// A struct of strings: a default instance has every field null rather than empty, and copying
    /// it copies only the string references, which is cheap since strings are immutable.
    /// </summary>
    public struct OptionString
    {
        public string factorySetting;
        public string language;
        public string setUser;

        public string recent;
        public string local;
        public string lan;
        public string internet;
        public string setting;

        public string address;
        public string brightness;
        public string tinge;
        public string contrast;
        public string sampling;
        public string exchange;
        public string ratio;
        public string background;
        public string loadUser;
        public string systemDefault;

        public string addressContext;
        public string english;
        public string chinese;
        public string japanese;
        public string russian;
        public string french;
        public string german;
        public string title;

        public string exchangeTop;
        public string exchangeLeft;
        public string exchangeNone;

        public string file;
        public string track;
        public string subtitle;
        public string subtCode;
        /// <summary>
        /// The labels none, single and order match the names of the PlayController_Loop members
        /// None, Single and Order.
        /// </summary>
        public string loop;
        public string none;
        public string single;
        public string order;
        public string program;

        public string frameRate;
        public string format;
        public string resolution;
        public string auto;
        public string restoreFactory;
        public string rebootValid;

        public string seafloor;     //海底
        public string courtyard;    //庭院
        public string garden;       //花园
        public string house;//        别墅
        public string island;       //岛屿
        public string seaboard;     //海滨
        public string snowfield;    //雪原
        public string black;    // 黑色

        public string borderPrompt;
        public string filePrompt;

        public string favorite;
        public string downloadContent;
        public string browseHistory;
        public string downloadSetting;
        public string clearHistory;
        public string clearDownload;
        public string userAgent;

        public string clearBrowseContext;
        public string clearDownloadContext;

        public string confirm;

        public string setDownloadPath;
        public string next;

        public string downloadPrompt;

        public string keyboard;
        public string fileDownload;
        public string mirror;

        public string villageModel;
        public string openMirrorPrompt;
        public string closeMirrorPrompt;
        public string resetScreen;

        public string yes;
        public string no;

        public string video;
    }
}
