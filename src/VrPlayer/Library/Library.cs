/*
 * Small helpers used across the player: time texts, file system queries over the device storage and URL parts.
 * Time texts are stored in the database and sorted as text, so each format has fixed-width fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace VrPlayer.Library
{
    public static class Library
    {
        private static readonly object m_TimeLock = new object();
        private static long m_LastAccurateMs;

        // Milliseconds as "HH:MM:SS" (hours keep two digits at least); negative counts as 0.
        public static string Lib_Time2Str(int ms)
        {
            long seconds = Math.Max(0, ms) / 1000;
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        // Inverse of Lib_Time2Str ("HH:MM:SS", also "MM:SS" or "SS"); a missing or unreadable text gives 0.
        public static int TimeConvertMs(string time)
        {
            if (string.IsNullOrEmpty(time))
            {
                return 0;
            }
            long seconds = 0;
            foreach (string part in time.Trim().Split(':'))
            {
                int value;
                if (!int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) || value < 0)
                {
                    return 0;
                }
                seconds = seconds * 60 + value;
            }
            return (int)Math.Min(int.MaxValue, seconds * 1000);
        }

        public static string System_GetCurrentTime()
        {
            return System_DateToString(DateTime.Now);
        }

        // A time stamp down to the millisecond, also used as a file name: each call gives a later one than the last.
        public static string System_GetAccurateTime()
        {
            lock (m_TimeLock)
            {
                long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                m_LastAccurateMs = Math.Max(now, m_LastAccurateMs + 1);
                return new DateTime(m_LastAccurateMs * TimeSpan.TicksPerMillisecond).ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            }
        }

        public static string System_DateToString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        // Milliseconds on the engine's real-time clock, for measuring short waits.
        public static float GetTimeInMs()
        {
            return UnityEngine.Time.realtimeSinceStartup * 1000f;
        }

        public static bool IsFile(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public static bool IsDirectory(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        public static void DeleteFile(string path)
        {
            if (IsFile(path))
            {
                File.Delete(path);
            }
        }

        // The last segment of a path ("/sdcard/Movies/a.mp4" gives "a.mp4", "/sdcard/Movies/" gives "Movies").
        public static string GetPostfix(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            string trimmed = path.TrimEnd('/', '\\');
            if (trimmed.Length == 0)
            {
                return path;
            }
            return trimmed.Substring(trimmed.LastIndexOfAny(new[] { '/', '\\' }) + 1);
        }

        public static bool IsVideoFile(string path)
        {
            return !string.IsNullOrEmpty(path) && SystemDefaultConfig.videoFilter.Contains(Path.GetExtension(path).ToLowerInvariant());
        }

        // The video files (SystemDefaultConfig.videoFilter) directly in dir, full paths sorted by name.
        public static List<string> GetFilterFiles(string dir)
        {
            try
            {
                return Directory.GetFiles(dir).Where(IsVideoFile).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                LogManager.Warn("GetFilterFiles " + dir + ": " + e.Message);
                return new List<string>();
            }
        }

        // The sub-directories of dir, full paths sorted by name; none when dir cannot be read.
        public static string[] GetDirectories(string dir)
        {
            try
            {
                return Directory.GetDirectories(dir).OrderBy(d => d, StringComparer.OrdinalIgnoreCase).ToArray();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                LogManager.Warn("GetDirectories " + dir + ": " + e.Message);
                return new string[0];
            }
        }

        // True when dir cannot be entered (its entries cannot be listed).
        public static bool GetAccessProtected(string dir)
        {
            try
            {
                Directory.GetFileSystemEntries(dir);
                return false;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return true;
            }
        }

        // The folder of the running program named name (e.g. "Steam"); empty when it is not running.
        public static string GetProcessPath(string name)
        {
            foreach (Process process in Process.GetProcessesByName(name))
            {
                try
                {
                    string file = process.MainModule?.FileName;
                    if (!string.IsNullOrEmpty(file))
                    {
                        return Path.GetDirectoryName(file);
                    }
                }
                catch (Exception e) when (e is InvalidOperationException || e is System.ComponentModel.Win32Exception || e is NotSupportedException)
                {
                    LogManager.Warn("GetProcessPath " + name + ": " + e.Message);
                }
                finally
                {
                    process.Dispose();
                }
            }
            return string.Empty;
        }

        // The host of url ("http://www.a.com/b/c.mp4" gives "www.a.com"), used as a folder name; empty when none.
        public static string GetDomain(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && !string.IsNullOrEmpty(uri.Host))
            {
                return uri.Host;
            }
            return Uri.TryCreate("http://" + url, UriKind.Absolute, out uri) ? uri.Host : string.Empty;
        }
    }
}
