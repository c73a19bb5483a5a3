// Stand-in for the Android side: com.unity3d.player.UnityPlayer.currentActivity, the activity, the device storage root and the HTTP client the stand-ins share.
namespace com.unity3d.player
{
    [UnityEngine.JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        public static readonly android.app.Activity currentActivity = new android.app.Activity();
    }
}

namespace android.app
{
    /// <summary>The application's activity: a plain object handed to the device classes.</summary>
    [UnityEngine.JavaClass("android.app.Activity")]
    public class Activity
    {
    }
}

namespace android.os
{
    public static class Environment
    {
        /// <summary>The device storage that the program names /sdcard; relative download paths land here.</summary>
        public static string ExternalStorageDirectory = "/sdcard";

        internal static readonly System.Net.Http.HttpClient Http = new System.Net.Http.HttpClient();
    }
}
