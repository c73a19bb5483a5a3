/*
 * Plays one default sound effect through an AudioSource on the same object. Start stores that
 * source and the clip from Resources path AudioResources/GLASS in static fields. It configures the
 * source as non-looping, 2D and at full volume. The static Play then fires the clip as a one-shot,
 * so Start has to run first.
 */
using UnityEngine;

namespace VrPlayer.Output
{
    public class SoundEffectManager : MonoBehaviour
    {
        private static AudioSource _audioSource;
        private static AudioClip audioClip;

        private void Start()
        {
            _audioSource = gameObject.GetComponent<AudioSource>();
            audioClip = Resources.Load<AudioClip>(string.Format("{0}/{1}", audioPath, defAudio));

            //设置属性
            _audioSource.mute = false;
            _audioSource.bypassEffects = false;
            _audioSource.bypassListenerEffects = false;
            _audioSource.bypassReverbZones = false;
            _audioSource.playOnAwake = false;
            _audioSource.loop = false;
            // In Unity, priority 0 is the highest priority a source can have.
            _audioSource.priority = 0;
            _audioSource.volume = 1;
            //非3D效果
            _audioSource.spatialBlend = 0f;

            _audioSource.clip = audioClip;
        }

        private const string audioPath = "AudioResources";

        private const string defAudio = "GLASS";

        /// <summary>
        /// 使用默认的音效播放
        /// </summary>
        public static void Play()
        {
            _audioSource.PlayOneShot(audioClip);
        }
    }
}
