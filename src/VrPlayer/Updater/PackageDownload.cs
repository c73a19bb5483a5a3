/*
 * Checks for and installs a newer package. On enable it requests a version string and an MD5
 * string from configured URLs, then polls every 0.2 seconds until both replies have arrived. If a
 * local version file exists, holds a non-empty value and differs from the server version, it
 * downloads the package into a folder under the current directory and passes LoadLevel as the
 * download callback. LoadLevel hashes the downloaded file. On a match with the server MD5 it
 * writes the server version and MD5 into that folder; otherwise it deletes the file and both
 * records. OnDisable stops the polling and closes the package download.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Library;

namespace VrPlayer.Updater
{
    public class PackageDownload : MonoBehaviour
    {
        /// <summary>
        /// Folder under the current working directory that receives the package and the version and
        /// MD5 records; it is built in OnEnable before any download can start.
        /// </summary>
        string storeBase;
        private string localVersion;

        private HttpDownLoad pkgHttp;
        /// <summary>
        /// Set only by GotMD5Handler; together with bGotVersion it opens the gate in
        /// DownloadProccess.
        /// </summary>
        private bool bGotMd5;
        private bool bGotVersion;
        /// <summary>
        /// Set on the first pass through the gate and never cleared, so the version check and the
        /// download start at most once per instance, and later polls return at once.
        /// </summary>
        private bool downloadingPkg;
        string localVersionPath = string.Empty;
        string serverMd5 = string.Empty;
        string serverVersion = string.Empty;
        /// <summary>
        /// An MD5 digest is 16 bytes, which is 32 hex characters.
        /// </summary>
        const int MD5_LENGTH = 32;

        /// <summary>
        /// Formats each digest byte as two uppercase hex digits, so the result is always 32
        /// characters. Any failure, including a missing file, is rethrown as a plain Exception
        /// whose message carries the original one.
        /// </summary>
        private string GetMD5HashFromFile(string fileName)
        {
            try
            {
                FileStream file = new FileStream(fileName, System.IO.FileMode.Open);
                MD5 md5 = new MD5CryptoServiceProvider ();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("X2"));
                }
                return sb.ToString();
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("GetMD5HashFromFile() fail, error:" + ex.Message);
            }
        }

        /// <summary>
        /// Callback for the version URL; it stores the body with surrounding whitespace removed.
        /// </summary>
        void GotVersionHandler(string context) {
            bGotVersion = true;
            serverVersion = context.Trim();
            LogManager.Debug("----- serverVersion = " + serverVersion);
        }

        /// <summary>
        /// Runs from InvokeRepeating and does nothing until both server replies have arrived.
        /// </summary>
        void DownloadProccess() {
            if ((!downloadingPkg) && bGotMd5 && bGotVersion) {
                downloadingPkg = true;
                LogManager.Debug("localVersionPath = " + localVersionPath);
                // Without a local version file, no update is attempted at all.
                if (File.Exists(localVersionPath)) {
                    localVersion = File.ReadAllText (localVersionPath);
                    // Any difference in the strings triggers a download, because Equals is an
                    // ordinal comparison with no notion of newer or older.
                    if (!string.IsNullOrEmpty (localVersion) && !string.IsNullOrEmpty (serverVersion) && !localVersion.Equals(serverVersion)) {
                        // 有新版本，需要升级
                        pkgHttp = new HttpDownLoad ();
                        // The download is skipped when GetLength reports 0 for the package URL,
                        // and polling then goes on doing nothing.
                        if (pkgHttp.GetLength (ConfigFile.serverPkgUrl) != 0) {
                            if (!Directory.Exists (storeBase)) {
                                Directory.CreateDirectory (storeBase);
                            }
                            LogManager.Debug ("pkgHttp.DownLoad start pkg URL = " + ConfigFile.serverPkgUrl + " storeBase = " + storeBase);
                            pkgHttp.DownLoad (ConfigFile.serverPkgUrl, storeBase, LoadLevel);
                            // Polling stops only once a download has actually been started.
                            CancelInvoke ("DownloadProccess");
                        }
                    }
                }
           }
        }

        void OnEnable() {
            storeBase = Directory.GetCurrentDirectory () + Path.DirectorySeparatorChar + ConfigFile.localPkgPath;
            localVersionPath = Directory.GetCurrentDirectory () + Path.DirectorySeparatorChar + ConfigFile.versionName;

            LogManager.Debug("-- ConfigFile.serverVersionUrl = " + ConfigFile.serverVersionUrl);
            HttpDownLoad http = new HttpDownLoad();
            // The two requests are independent, and their replies may arrive in either order
            // because DownloadProccess waits on both flags.
            http.GetContext(ConfigFile.serverVersionUrl, GotVersionHandler);

            LogManager.Debug("-- ConfigFile.serverMd5Url = " + ConfigFile.serverMd5Url);
            http = new HttpDownLoad();
            http.GetContext(ConfigFile.serverMd5Url, GotMD5Handler);

            // The first poll runs immediately, then every 0.2 seconds.
            InvokeRepeating ("DownloadProccess", 0.0f, 0.2f);
        }

        void GotMD5Handler(string context) {
            bGotMd5 = true;
            serverMd5 = context.Trim();
            // For example, a body made of 32 hex digits followed by two spaces and a file name is
            // cut down to the first 32 characters.
            if (serverMd5.Length > MD5_LENGTH) { // MD5程序生成的时候会自动加空格 截掉重新拼接
                serverMd5 = serverMd5.Substring(0, MD5_LENGTH);
            }
            LogManager.Debug(" -- serverMd5 = " + serverMd5);
        }

        void LoadLevel() {
            string serverVersionFile = storeBase + "/" + ConfigFile.versionName;
            string serverMd5File = storeBase + "/" + ConfigFile.md5FileName;
            string localFactoryPath = storeBase + "/" + ConfigFile.alneLixUpdater;
            // An exception from hashing, such as a missing package file, propagates out of this
            // callback.
            string md5Data = GetMD5HashFromFile(localFactoryPath).Trim() ;
            if (md5Data.Length > MD5_LENGTH) { // MD5程序生成的时候会自动加空格 截掉重新拼接
                md5Data = md5Data.Substring(0, MD5_LENGTH);
            }
            // A match requires the server value in uppercase hex, because the local hash is
            // formatted with X2 and Equals is case-sensitive.
            if (!string.IsNullOrEmpty (md5Data) && !string.IsNullOrEmpty (serverMd5) && md5Data.Equals(serverMd5)) { 

                if (!string.IsNullOrEmpty (serverVersion)){
                    // The server version and MD5 are recorded in storeBase only after the hash has
                    // been verified.
                    File.WriteAllText (serverVersionFile, serverVersion);
                }
                if (!string.IsNullOrEmpty (serverMd5)){
                    File.WriteAllText (serverMd5File, serverMd5);
                }
            } else {
                LogManager.Debug("md5Data      = " + md5Data + " length = " + md5Data.Length);
                LogManager.Debug("serverMd5    = " + serverMd5 + " length = " + serverMd5.Length);
                LogManager.Error("MD5 check fail ");

                // On a mismatch the package and both records are removed; File.Delete does not
                // throw when a file is absent.
                File.Delete (localFactoryPath);
                File.Delete (serverMd5File);
                File.Delete (serverVersionFile);
            }
        }

        void OnDisable() {
            if (pkgHttp != null) {
                pkgHttp.Close ();
            }

            CancelInvoke ("DownloadProccess");
        }
    }
}
