/*
 * The image cache under one base folder (persistentDataPath): browser page thumbnails and site icons, as PNG
 * files named by the record's ThumbnailPath, in thumbnail|icon/bookmarks|histories (the folders the list items
 * load from), and the video thumbnails of the local lists (raw texture bytes) in thumbnail/videos, one file per
 * video path. Deletes tolerate missing files.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VrPlayer.Library
{
    public class ThumbnailHelper
    {
        public static ThumbnailHelper instance;

        private readonly string m_ThumbnailBookmarks;
        private readonly string m_ThumbnailHistories;
        private readonly string m_IconBookmarks;
        private readonly string m_IconHistories;
        private readonly string m_ThumbnailVideos;

        private ThumbnailHelper(string baseDirectory)
        {
            m_ThumbnailBookmarks = baseDirectory + "/thumbnail/bookmarks";
            m_ThumbnailHistories = baseDirectory + "/thumbnail/histories";
            m_IconBookmarks = baseDirectory + "/icon/bookmarks";
            m_IconHistories = baseDirectory + "/icon/histories";
            m_ThumbnailVideos = baseDirectory + "/thumbnail/videos";
        }

        public static ThumbnailHelper DefaultBrowserInstance(string baseDirectory)
        {
            return new ThumbnailHelper(baseDirectory);
        }

        public void CreateBaseDirectory()
        {
            foreach (string dir in new[] { m_ThumbnailBookmarks, m_ThumbnailHistories, m_IconBookmarks, m_IconHistories, m_ThumbnailVideos })
            {
                Directory.CreateDirectory(dir);
            }
        }

        public bool ExistThumbnailLocal(string videoPath)
        {
            return File.Exists(LocalPath(videoPath));
        }

        public bool ReadThumbnailLocal(out byte[] data, string videoPath)
        {
            string path = LocalPath(videoPath);
            data = File.Exists(path) ? File.ReadAllBytes(path) : null;
            return data != null;
        }

        // Stores the thumbnail of videoPath and gives back the cache file's name.
        public void WriteThumbnailLocal(byte[] data, string videoPath, ref string thumbName)
        {
            string path = LocalPath(videoPath);
            Write(data, path);
            thumbName = Path.GetFileName(path);
        }

        public void DeleteThumbnailLocal(string videoPath)
        {
            Delete(LocalPath(videoPath));
        }

        public void WriteThumbnailBookmark(byte[] data, string name)
        {
            Write(data, Combine(m_ThumbnailBookmarks, name));
        }

        public void WriteIconBookmark(byte[] data, string name)
        {
            Write(data, Combine(m_IconBookmarks, name));
        }

        public void WriteThumbnailHistory(byte[] data, string name)
        {
            Write(data, Combine(m_ThumbnailHistories, name));
        }

        public void WriteIconHistory(byte[] data, string name)
        {
            Write(data, Combine(m_IconHistories, name));
        }

        public void DeleteThumbnailBookmark(string name)
        {
            Delete(Combine(m_ThumbnailBookmarks, name));
        }

        public void DeleteIconBookmark(string name)
        {
            Delete(Combine(m_IconBookmarks, name));
        }

        public void DeleteThumbnailHistory(string name)
        {
            Delete(Combine(m_ThumbnailHistories, name));
        }

        public void DeleteIconHistory(string name)
        {
            Delete(Combine(m_IconHistories, name));
        }

        public void DeleteAllHistoryImages()
        {
            foreach (string dir in new[] { m_ThumbnailHistories, m_IconHistories })
            {
                if (Directory.Exists(dir))
                {
                    foreach (string file in Directory.GetFiles(dir))
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        private string LocalPath(string videoPath)
        {
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(videoPath ?? string.Empty));
            return m_ThumbnailVideos + "/" + Convert.ToHexString(hash).ToLowerInvariant() + ".raw";
        }

        private static string Combine(string dir, string name)
        {
            return string.IsNullOrEmpty(name) ? null : dir + "/" + Path.GetFileName(name);
        }

        private static void Write(byte[] data, string path)
        {
            if (data == null || path == null)
            {
                LogManager.Warn("ThumbnailHelper: nothing to write to " + path);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data);
        }

        private static void Delete(string path)
        {
            if (path != null && File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
