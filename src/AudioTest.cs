/*
 * Plays a 2 second, 6 channel, 48 kHz streaming clip whose samples come from the native videocodec
 * library. Each time Unity asks for audio, OnAudioRead fills the interleaved buffer from
 * native_getAudioData and logs any nonzero result with its diff value. It needs an AudioSource on
 * the same object.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using VrPlayer.Library;


public class AudioTest : MonoBehaviour
{
 AudioClip testClip;
 int totalLen;
 AudioSource aud;
 
 

 [DllImport("videocodec")]
 private static extern int native_getAudioData(float[] buffer, int sampleLength, int channels, ref double diff);
 [DllImport("videocodec")]
 private static extern int native_getChannelData(float[] buffer, int sampleLength, int channel);

 private int samplerate = 48000;

   // Use this for initialization
   void Start ()
   {
  
   this.testClip = AudioClip.Create("clip_test", this.samplerate*2, 6,
     this.samplerate,true, OnAudioRead, OnAudioSetPosition);

  aud = this.GetComponent<AudioSource>();
  
  aud.clip = this.testClip;
  
  aud.SetScheduledStartTime(0.0);
  // Playback starts one second into the clip.
  aud.time = 1f;
  aud.Play();
  LogManager.Debug("==================start audio play=========================\n");
  LogManager.Debug(aud.time.ToString());
   }

 void OnAudioRead(float[] data)
 {
  // Running count of floats requested, all channels together.
  totalLen += data.Length;
  int ms = DateTime.Now.Millisecond;
  int sec = DateTime.Now.Second;
  double diff = 0;
  
  int ret = native_getAudioData(data, data.Length, 6, ref diff);
  
  if(ret != 0)
  {
   LogManager.Debug("native get Audio ret =" + ret + " diff = " + diff);
  }
 }
 
 void OnAudioSetPosition(int newPosition)
 {
 }
 
 // Update is called once per frame
 void Update () 
 {
 }
}
