/*
 * Keeps application-wide settings and cached platform paths in static fields that other classes
 * read and write, such as the paths, screen strings and volume that EnvironmentRuntime saves.
 * Awake fills the path fields from Unity's Application properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VrPlayer.Environment
{   
    public class EnvironmentVariable : MonoBehaviour
    {
        public static string persistentDataPath = string.Empty;
        public static string dataPath = string.Empty;
        public static string streamingAssetsPath= string.Empty;
        public static string temporaryCachePath= string.Empty;
        public static string homePageAddress = "https://www.vrplayer-home.example/index_mo.html";
        public static string defaultPath = string.Empty;
        public static string downloadPath = string.Empty;
        public static string screenPosInfo= string.Empty;
        public static string screenSizeInfo= string.Empty;
        public static string screenType= string.Empty;
        public static byte volume = 120;
        public static List<string> allVideos = new List<string>();

        void Awake()
        {
            // Resources.Load returns null when the asset is missing, so this log line needs a text
            // asset at this path under a Resources folder.
            TextAsset textAsset=Resources.Load<TextAsset>("Sha1/Commit");        
            Library.LogManager.Info("VrPlayer Sha1 = " + textAsset.text);

            persistentDataPath = Application.persistentDataPath;
            dataPath = Application.dataPath;
            streamingAssetsPath = Application.streamingAssetsPath;
            temporaryCachePath = Application.temporaryCachePath;

            homePageAddress = "https://www.vrplayer-home.example/index_mo.html";
        }
    }
}
