/*
 * Data holder for a media file's duration in milliseconds, name, and audio, subtitle and video
 * stream descriptions.
 */
using System.Collections.Generic;

namespace VrPlayer.PlayController
{
    public class FileInfo
    {
        public int fileTimeInMs;
        public string videoName;

        public List<AudioInfo> audioStreams;
        public List<SubtitleInfo> subtStreams;
        public VideoInfo videoSteam;
    }

}
