// Stand-in for the Android side: com.alnelix.mediaplayeradapter.NativeMetadataRetriever (media store listing, media info, thumbnails).
namespace com.alnelix.mediaplayeradapter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// GetMeidaFileList lists the video files (SystemDefaultConfig.videoFilter) found under the
    /// device storage. The info of a loaded file is plain: NativePlayer's default duration and
    /// size, 30 fps, the bit rate from the file size, the reduced aspect ratio. A thumbnail is
    /// blank ARGB bytes of the size asked.
    /// </summary>
    [JavaClass("com.alnelix.mediaplayeradapter.NativeMetadataRetriever")]
    public class NativeMetadataRetriever
    {
        public static NativeMetadataRetriever Last;

        public int duration;
        public int videoWidth;
        public int videoHeight;
        public int frameRate;
        public int bitrate;
        public int[] ratio = { 0, 1 };

        // What the program asked.
        public string loadedPath;
        public string thumbnailPath;
        public int thumbnailPosition;
        public int thumbnailWidth;
        public int thumbnailHeight;

        private bool m_InfoReady;

        public NativeMetadataRetriever()
        {
            Last = this;
        }

        public static string[] GetMeidaFileList(object activity)
        {
            string root = android.os.Environment.ExternalStorageDirectory;
            List<string> files = new List<string>();
            if (Directory.Exists(root))
            {
                EnumerationOptions options = new EnumerationOptions();
                options.RecurseSubdirectories = true;
                options.IgnoreInaccessible = true;
                options.AttributesToSkip = FileAttributes.Hidden | FileAttributes.System | FileAttributes.ReparsePoint;
                foreach (string file in Directory.EnumerateFiles(root, "*", options))
                {
                    if (VrPlayer.Library.Library.IsVideoFile(file))
                    {
                        files.Add(file);
                    }
                }
            }
            files.Sort(StringComparer.Ordinal);
            return files.ToArray();
        }

        public void load(string filePath)
        {
            loadedPath = filePath;
            m_InfoReady = File.Exists(filePath);
            if (!m_InfoReady)
            {
                return;
            }
            duration = NativePlayer.DefaultDuration;
            videoWidth = NativePlayer.DefaultWidth;
            videoHeight = NativePlayer.DefaultHeight;
            frameRate = 30;
            bitrate = duration > 0 ? (int)Math.Min(int.MaxValue, new FileInfo(filePath).Length * 8000L / duration) : 0;
            int divisor = Gcd(videoWidth, videoHeight);
            ratio = new int[] { videoWidth / divisor, videoHeight / divisor };
        }

        public void unload()
        {
            m_InfoReady = false;
            loadedPath = null;
        }

        public bool getInfoReady()
        {
            return m_InfoReady;
        }

        public void startThumbnail(string fileName, int startPos, int width, int height)
        {
            thumbnailPath = fileName;
            thumbnailPosition = startPos;
            thumbnailWidth = width;
            thumbnailHeight = height;
        }

        public void stopThumbnail()
        {
            thumbnailPath = null;
        }

        public bool getImageReady()
        {
            return thumbnailPath != null && File.Exists(thumbnailPath) && thumbnailWidth > 0 && thumbnailHeight > 0;
        }

        public byte[] getThumbnail()
        {
            return getImageReady() ? new byte[thumbnailWidth * thumbnailHeight * 4] : null;
        }

        private static int Gcd(int a, int b)
        {
            while (b != 0)
            {
                int t = a % b;
                a = b;
                b = t;
            }
            return a == 0 ? 1 : Math.Abs(a);
        }
    }
}
