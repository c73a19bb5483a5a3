/*
 * Holds the updater's file names and server URLs, each URL built from the base URL plus a file
 * name.
 */
namespace VrPlayer.Updater
{
    public static class ConfigFile
    {
        public const string alneLixUpdater = "AlneLixInstaller.exe";
        
        public static string serverBaseUrl = "https://updates.example/software/player/";
        public static string localPkgPath = "UpdaterFolder";
        public static string versionName = "Version.txt";
        public static string md5FileName = "MD5.txt";
        /// <summary>
        /// These are computed once in textual order during static initialization, so later changes
        /// to serverBaseUrl do not reach them.
        /// </summary>
        public static string serverVersionUrl = serverBaseUrl + versionName;
        public static string serverPkgUrl = serverBaseUrl + alneLixUpdater;
        public static string serverMd5Url = serverBaseUrl + md5FileName;
    }
}
