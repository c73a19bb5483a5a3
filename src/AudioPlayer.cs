/*
 * Streams decoded audio from the native videocodec library into a Unity AudioSource through a
 * streaming AudioClip whose read callback pulls samples on demand. PlayAudio builds a clip with
 * every channel interleaved, fed by OnAudioRead. PlayChannel builds a mono, fully 3D clip fed by
 * OnChannelRead for the channel in m_Channel. Both callbacks output silence until totalLen passes
 * skipSamples, then hand the native call a time offset derived from syncSample, which FixedUpdate
 * wraps to zero at syncTotalLen. Stop destroys the created clip.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using VrPlayer.Library;
using VrPlayer.MediaEvent;

public class AudioPlayer: MonoBehaviour
{
    private bool enable;
    // stream audio variables
    private AudioClip channelClip;
    private long totalLen = 0;

    private int m_samplerate = 48000;
    private AudioSource aud;

    public int m_Channel = 0;

    /// <summary>
    /// Number of floats output as silence after a clip starts, compared against the running
    /// totalLen.
    /// </summary>
    private int skipSamples = 0;
    /// <summary>
    /// Floats fetched since the last wrap; divided by the sample rate (and the channel count for
    /// interleaved data) to give the seconds passed as diff.
    /// </summary>
    private int syncSample = 0;
    private int syncTotalLen = 0;

    [DllImport("videocodec", EntryPoint = "native_getAudioData")]
    private static extern int native_getAudioData(float[] buffer, int sampleLength,int channels, ref double diff);//得到音频数据的函数

    [DllImport("videocodec", EntryPoint = "native_getChannelData")]
    private static extern int native_getChannelData(float[] buffer, int sampleLength, int channel,ref double diff);//得到音频数据的函数，每个声道独立取数据
    private int m_ChannelNum = 2;
    // Use this for initialization
    void Start()
    {
        aud = this.GetComponent<AudioSource>();
    }
     

    //从视频数据中获取声道数据 if(video has 4 channels) 0:front left;1:front right;2:back left;3:back right
    void OnChannelRead(float[] data)
    {
        totalLen += data.Length;

        // totalLen is counted before this test, so a buffer that crosses the threshold is already
        // fetched from the native side.
        if (totalLen <= skipSamples) {
            for (int i = 0; i < data.Length; i++)
                data[i] = 0;
            return;            
        }

        double diff = (double)syncSample / m_samplerate;
        native_getChannelData(data, data.Length, m_Channel,ref diff);
        syncSample += data.Length;
    }

    // 从视频数据中获取音频数据
    void OnAudioRead(float[] data)
    {
        totalLen += data.Length;

        if (totalLen <= skipSamples) {
            for (int i = 0; i < data.Length; i++)
                data[i] = 0;
            return;
            
        }

        // With 48000 Hz and 2 channels, syncSample 38400 gives 38400 / 48000 / 2 = 0.4 seconds.
        double diff = (double)syncSample / m_samplerate / m_ChannelNum;
        native_getAudioData(data, data.Length,m_ChannelNum, ref diff);

        syncSample += data.Length;
    }
  

    void OnAudioSetPosition(int newPosition)
    {

    }

    void FixedUpdate()
    {
        if (!enable)
            return;
        // Runs only while a clip is playing; the offset passed as diff therefore climbs from 0 up
        // to the syncTotalLen window and restarts.
        if (syncSample >= syncTotalLen) {
            syncSample = 0;
        }
    }

    public void setVolume(float volume) {
        if (aud != null)
        {
            aud.volume = volume;
        }

    }

    public void setChannel(int channel) {
        m_Channel = channel;
    }

    public void PlayAudio(int samplerate,int channelNum)
    {
        m_ChannelNum = channelNum;
        m_samplerate = samplerate;
        // For 48000 Hz stereo this is 57600 * 2 = 115200 floats, 1.2 seconds of silence, and
        // syncTotalLen below is 19200 * 2 = 38400, a 0.4 second window.
        skipSamples = (int)(samplerate * 1.2) * channelNum;
        totalLen = 0;
        syncTotalLen = (int)(samplerate * 0.4) * channelNum;
        channelClip = AudioClip.Create("clip_channel",
        4096,
        channelNum,
        samplerate,
        true,
        OnAudioRead);

        aud = this.GetComponent<AudioSource>();
        aud.clip = channelClip;
        aud.spatialBlend = 0;
        aud.Play();

        enable = true;
    }

    public void PlayChannel(int samplerate)
    {
        // Mono clip, so no channel factor: 48000 Hz gives 76800 samples, 1.6 seconds.
        skipSamples = (int)(samplerate * 1.6);
        totalLen = 0;
        syncTotalLen = (int)(samplerate * 0.4);
        m_samplerate = samplerate;
        channelClip = AudioClip.Create("clip_channel",
        4096,
        1,
        samplerate,
        true,
        OnChannelRead,
        OnAudioSetPosition);

        // A spatialBlend of 1 makes the channel fully 3D, positioned by this object's transform.
        aud.spatialBlend = 1;
        // 设置为该声道的声音播放
        aud.clip = channelClip;
        aud.Play();

        enable = true;
    }

    public void Stop()
    {
        enable = false;
        if (aud != null)
        {
            aud.Stop();
            aud.clip = null;
        }

        if(channelClip != null)
        {
            // 销毁创建的AudioClip，否则会内存泄露
            Destroy(channelClip);
            channelClip = null;
        }
    }
}
