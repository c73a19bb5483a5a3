/*
 * Wraps a Java metadata retriever object through Unity's Android bridge to read a media file's
 * video properties, produce thumbnails and list media files on the device. A single shared
 * instance comes from GetMediaInfoController, and every call is forwarded to the one Java object
 * made in the constructor. GetInfo and getMediaImage are polling calls: they return false until
 * the Java side reports its data ready, so they are used after loadMediaFile or StartThumbnail.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using VrPlayer.Library;
using VrPlayer.MediaEvent;

namespace VrPlayer.PlayController
{
    public class MediaInfo
    {
        private int mImgWidth;
        private int mImgHeight;
        private static MediaInfo _instance;
        private AndroidJavaObject Jo;
        public MediaInfo()
        {
            Jo = new AndroidJavaObject("com.alnelix.mediaplayeradapter.NativeMetadataRetriever");
        }

        public static MediaInfo GetMediaInfoController()
        {
            if (_instance == null)
            {
                _instance = new MediaInfo();
            }
            return _instance;
        }

        public bool GetInfo(out FileInfo info)
        {
            if (Jo.Call<bool>("getInfoReady"))
            {
                FileInfo temp = new FileInfo();
                temp.audioStreams = new List<AudioInfo>();
                temp.subtStreams = new List<SubtitleInfo>();
                // The Java duration field goes into fileTimeInMs without conversion.
                temp.fileTimeInMs = Jo.Get<int>("duration");
                temp.videoSteam.width = (uint)Jo.Get<int>("videoWidth");
                temp.videoSteam.height = (uint)Jo.Get<int>("videoHeight");
                temp.videoSteam.fps = Jo.Get<int>("frameRate");
                temp.videoSteam.bitrate = Jo.Get<int>("bitrate");
                // The Java array must hold at least two entries, numerator first and denominator
                // second.
                int[] ratio = Jo.Get<int[]>("ratio");
                temp.videoSteam.displayRatio.ratio_num = ratio[0];
                temp.videoSteam.displayRatio.ratio_dem = ratio[1];
                LogManager.Info("ratio is " + ratio[0] + ":" + ratio[1]);

                info = temp;
                return true;
            }
            // The out parameter is null whenever the method returns false.
            info = null;
            return false;
        }

        /// <summary>
        /// The requested size is kept in the fields and passed on with the file name and start
        /// position.
        /// </summary>
        public void StartThumbnail(string fileName, int startPos,int width,int height)
        {
            mImgWidth = width;
            mImgHeight = height;
            Jo.Call("startThumbnail", fileName, startPos, mImgWidth, mImgHeight);
        }

        public void StopThumbnail()
        {
            Jo.Call("stopThumbnail");
        }

        public bool getMediaImage(out byte[] image)
        {
            image = null;
            bool result = Jo.Call<bool>("getImageReady");
            if (result)
            {
                image = Jo.Call<byte[]>("getThumbnail");
                // A ready flag with no bytes behind it is reported as failure, so a true result
                // always comes with a non-empty array.
                if (image == null || image.Length <= 0)
                {
                    LogManager.Error("Call Jo.Call getThumbnail error");
                    result = false;
                }
            }
            return result;
        }
        public void loadMediaFile(string filePath)
        {
            Jo.Call("load", filePath);            
        }

        public void unloadFile()
        {
            Jo.Call("unload");
        }

        /// <summary>
        /// Asks the Java class for the media file list, passing it the current Unity activity.
        /// </summary>
        public List<string> GetMeidaList()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaClass jcNative = new AndroidJavaClass("com.alnelix.mediaplayeradapter.NativeMetadataRetriever");
            string[] nativelist = jcNative.CallStatic<string[]>("GetMeidaFileList", currentActivity);

            List<string> retList = new List<string>();
            // A null array from Java makes Array.ForEach throw ArgumentNullException.
            Array.ForEach(nativelist, item =>
            {
                //replace "/storage/emulated/0" with "/sdcard"
                item = item.Replace(@"/storage/emulated/0", @"/sdcard");
                retList.Add(item);

            });
            return retList;
        }
    }
}
