/*
 * Holds the player's built-in defaults: database file name, volume, limits, home page values,
 * scene background tables, a factory-default user setting record, and file-extension lists that
 * sort files into categories. Every member is a constant or static, so it is read without creating
 * an instance.
 */
using UnityEngine;
using VrPlayer.DatabaseHelper;
using VrPlayer.Front;

/// <summary>
/// Custom class for set default value through backup in local.
/// </summary>
public class SystemDefaultConfig
{
    public const string DatabaseName = "PlayerSqlite.db";
    /// <summary>
    /// A byte-sized default; the touchpad volume control clamps volume to the same 0–255 range.
    /// </summary>
    public const byte DefaultVolume = 120;
    public const int BROWSER_HISTORY_MAX = 100;
    public const string downloadBase = "MMDownload";
    public const int HTTP_DOWNLOAD_MAX = 5;

    public const string AndroidRootPath = @"/sdcard";

    public const string greenHomePageAddress = "https://www.brarovan.com/index_tw.html";
    public const string homePageAddress = "https://www.brarovan.com/index_mo.html";

    /// <summary>
    /// Stored in settings as its int cast, so ASPECT_RATIO_4_3 is 0 and ASPECT_RATIO_NONE is 3.
    /// Reordering the members would change the meaning of saved values.
    /// </summary>
    public enum aspectRatio
    {
        ASPECT_RATIO_4_3,
        ASPECT_RATIO_16_9,
        ASPECT_RATIO_221,
        ASPECT_RATIO_NONE,

    };

    /// <summary>
    /// Builds a new array on every read from the current language's strings, so the names follow a
    /// language switch. Index i matches backgrounds[i] and backgroundOffset[i]; all three arrays
    /// hold eight entries in the same order.
    /// </summary>
    public static string[] backgroundsName
    {
        get
        {
	        return new string[] {MenuOptionString.m_CurrentLanguage.seafloor,       MenuOptionString.m_CurrentLanguage.courtyard,      MenuOptionString.m_CurrentLanguage.garden,
		                        MenuOptionString.m_CurrentLanguage.house,           MenuOptionString.m_CurrentLanguage.island,         MenuOptionString.m_CurrentLanguage.seaboard,
		                        MenuOptionString.m_CurrentLanguage.snowfield,       MenuOptionString.m_CurrentLanguage.black };
        }
    }

    public static readonly string[] backgrounds = new string[] { "Seafloor", "Courtyard", "Garden", "House", "Island", "Seaboard", "Snowfield", "Black" };
    /// <summary>
    /// One offset per background, aligned by index with backgrounds.
    /// </summary>
    public static readonly float[] backgroundOffset = new float[] { 0.96f, 0.00f, -0.26f, 0.82f, 0.55f, 0.71f, -0.49f, 0.00f };

    /// <summary>
    /// The first background is the default.
    /// </summary>
    public static readonly string defaultBackground = backgrounds[0];
    /// <summary>
    /// Factory defaults for a user setting record. readonly fixes only the reference, so a caller
    /// that changes its properties changes the defaults for every later reader.
    /// </summary>
    public static readonly UserSettingRecord systemSetting = new UserSettingRecord() {
                                                                    Language = 0,
                                                                    Brightness = 50,
                                                                    Contrast = 50,
                                                                    Sample = 50,
                                                                    Tinge = 50,
                                                                    Exchange = false,
                                                                    Ratio =(int)aspectRatio.ASPECT_RATIO_4_3,
                                                                    Background = defaultBackground,
                                                                    DefaultPath = string.Empty,
                                                                    ScreenPosInfo = string.Empty,
                                                                    ScreenType = string.Empty,
                                                                    Volume = DefaultVolume,
                                                                    UserAgent = 0,
                                                                    KeyboardType = 0,
                                                                    ShowMirror = 0
                                                                };

    public static readonly string homePageHeadline = "AlneLix";
    public static readonly string homePageIcon = @"BrowserPage/Icon";
    public static readonly string homePageThumb = @"BrowserPage/Thumb";
    /// <summary>
    /// Extensions are lowercase with a leading dot. .ogg, .asf and .rm appear in both the video and
    /// the music lists.
    /// </summary>
    public static readonly string[] videoFilter = { ".avi", ".rmvb", ".rm", ".asf", ".divx", ".mpg", ".mpeg", ".mpe", ".wmv", ".mp4", ".mkv", ".vob", ".ts", ".webm",  
                                                    ".mov", ".mts", ".m2ts", ".f4v", ".asx", ".3gp", ".m4v", ".flv", ".dat", ".mod", ".ogg"};
    public static readonly string[] installFilter = { ".exe", ".bat", ".com" };
    public static readonly string[] musicFilter = { ".cd", ".ogg", ".mp3", ".asf", ".wma", ".mp3pro", ".rm", ".real", ".ape", ".module", ".midi", ".vqf", ".wav" };
    public static readonly string[] pictureFilter = { ".bmp", ".tif", ".tiff", ".cpx", ".dwg", ".eps", ".gif", ".ico", ".jiff", ".jpeg", ".jpg" };
    public static readonly string[] compressFilter = { ".rar", ".zip", ".cab", ".arj", ".lzh", ".ace", ".7-zip", ".tar", ".gzip", ".uue", ".bz2", ".jar", ".iso", ".z" };
    public static readonly string[] textFilter = { ".txt", ".html" };
    public static readonly string[] pdfFilter = { ".pdf" };
    /// <summary>
    /// Empty, so no extension ever matches it.
    /// </summary>
    public static readonly string[] picFilter = { };
}
