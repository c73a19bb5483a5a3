/*
 * On Start, registers each speaker object with the PlayControl singleton, its array index serving
 * as the channel number.
 */
using UnityEngine;

namespace VrPlayer.PlayerController
{
    public class AudioSpeakersInit : MonoBehaviour
    {
        public GameObject[] AudioSpeakers;
        // Use this for initialization
        void Start()
        {
            for(int index= 0; index<AudioSpeakers.Length; index++)
            {
                VrPlayer.PlayController.PlayControl.instance.SetChannelSpeaker(AudioSpeakers[index], index);
            }

            // The first speaker also becomes the AV2 audio speaker, so the array needs at least
            // one element.
            VrPlayer.PlayController.PlayControl.instance.SetAudioSpeaker(AudioSpeakers[0],MediaType.AV2);
        }
    }
}
