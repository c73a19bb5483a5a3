// Stand-in for the Android side: com.alnelix.mediaplayeradapter.NativePlayer (the video player), its media info and track formats.
namespace com.alnelix.mediaplayeradapter
{
    using System;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// A player without a decoder: it keeps the path and the state. It is ready once the file
    /// exists; from then on, while playing, the position advances with the engine's simulated
    /// Time from the start position, and at the duration the state becomes ENDED. Width, height,
    /// duration and track counts are plain values (the Default* constants), settable on the
    /// instance. What the program asked is kept in public fields.
    /// </summary>
    [JavaClass("com.alnelix.mediaplayeradapter.NativePlayer")]
    public class NativePlayer
    {
        public const int STATE_IDLE = 1;
        public const int STATE_BUFFERING = 2;
        public const int STATE_READY = 3;
        public const int STATE_ENDED = 4;

        public const int DefaultDuration = 120000;
        public const int DefaultWidth = 1920;
        public const int DefaultHeight = 1080;
        public const int DefaultAudioTracks = 1;
        public const int DefaultSubtitleTracks = 0;

        /// <summary>The last player made.</summary>
        public static NativePlayer Last;

        public int duration = DefaultDuration;
        public int width = DefaultWidth;
        public int height = DefaultHeight;
        public int audioTracks = DefaultAudioTracks;
        public int subtitleTracks = DefaultSubtitleTracks;

        // What the program asked.
        public string path;
        public int startPosition;
        public bool playing;
        public int lastSeek = -1;
        public int audioTrack = -1;
        public int subtitleTrack = -1;
        public float volume = 1f;

        private int m_State = STATE_IDLE;
        private int m_BasePosition;
        private float m_Anchor;

        public NativePlayer(object activity)
        {
            Last = this;
        }

        public void SetScreen(int width, int height)
        {
        }

        public void PlayVideo(string path, int seek)
        {
            this.path = path;
            startPosition = seek;
            m_BasePosition = Mathf.Clamp(seek, 0, duration);
            playing = true;
            m_State = STATE_BUFFERING;
            Advance();
        }

        public void StopVideo()
        {
            playing = false;
            m_BasePosition = 0;
            m_State = STATE_IDLE;
        }

        public void Pause()
        {
            Advance();
            m_BasePosition = Position();
            playing = false;
        }

        public void Replay()
        {
            Advance();
            m_BasePosition = Position();
            m_Anchor = Time.time;
            playing = true;
        }

        public void Seek(int position)
        {
            Advance();
            lastSeek = position;
            m_BasePosition = Mathf.Clamp(position, 0, duration);
            m_Anchor = Time.time;
            if (m_State == STATE_ENDED && m_BasePosition < duration)
            {
                m_State = STATE_READY;
            }
        }

        public void SetVolume(float volume)
        {
            this.volume = volume;
        }

        public void SetAudioTrack(int track)
        {
            audioTrack = track;
        }

        public void SetSubtTrack(int track)
        {
            subtitleTrack = track;
        }

        public void SetSubtitleTexture(long texture)
        {
        }

        public int GetReady()
        {
            Advance();
            return Ready ? 1 : 0;
        }

        public int GetStatus()
        {
            Advance();
            return m_State;
        }

        public int GetCurrentPos()
        {
            Advance();
            return Position();
        }

        public int GetWidth() { return width; }
        public int GetHeight() { return height; }
        public int GetDuration() { return duration; }

        public NativeMediaInfo getMediaInfo()
        {
            return Ready ? new NativeMediaInfo(audioTracks, subtitleTracks) : null;
        }

        // Ready once the file was found, until the video is stopped or another one is played.
        private bool Ready
        {
            get { return m_State == STATE_READY || m_State == STATE_ENDED; }
        }

        private int Position()
        {
            if (m_State != STATE_READY || !playing)
            {
                return m_BasePosition;
            }
            return (int)Math.Min((long)duration, m_BasePosition + (long)((Time.time - m_Anchor) * 1000f));
        }

        private void Advance()
        {
            if (m_State == STATE_BUFFERING && path != null && File.Exists(path))
            {
                m_State = STATE_READY;
                m_Anchor = Time.time;
            }
            if (m_State == STATE_READY && playing && Position() >= duration)
            {
                m_BasePosition = duration;
                m_State = STATE_ENDED;
            }
        }
    }

    /// <summary>The streams of the file: type 0 audio, type 1 subtitles.</summary>
    [JavaClass("com.alnelix.mediaplayeradapter.MediaInfo")]
    public class NativeMediaInfo
    {
        private readonly int m_Audio;
        private readonly int m_Subtitles;

        public NativeMediaInfo(int audio, int subtitles)
        {
            m_Audio = audio;
            m_Subtitles = subtitles;
        }

        public int getStramNum(int type)
        {
            return type == 0 ? m_Audio : type == 1 ? m_Subtitles : 0;
        }

        public NativeFormat getFormat(int type, int index)
        {
            if (index < 0 || index >= getStramNum(type))
            {
                return null;
            }
            NativeFormat format = new NativeFormat();
            format.language = "und";
            if (type == 0)
            {
                format.title = "Audio " + (index + 1);
                format.sampleRate = 48000;
                format.channelCount = 2;
                format.sampleMimeType = "audio/mp4a-latm";
            }
            else
            {
                format.title = "Subtitle " + (index + 1);
                format.sampleMimeType = "application/x-subrip";
            }
            return format;
        }
    }

    [JavaClass("com.alnelix.mediaplayeradapter.Format")]
    public class NativeFormat
    {
        public string language;
        public string title;
        public int sampleRate;
        public int channelCount;
        public string sampleMimeType;
    }
}
