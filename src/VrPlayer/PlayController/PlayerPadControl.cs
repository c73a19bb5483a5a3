/*
 * Turns touchpad drags into playback seeks or volume changes while a video is started or paused.
 * Start registers TouchPadHandler with the input layer. Each event then reads and updates the
 * shared PlayControl instance, and the axis with the larger magnitude decides which action runs.
 */
using UnityEngine;
using VrPlayer.PlayController;
using VrPlayer.Input;
using VRTK;

namespace VrPlayer.PlayController
{
    class PlayerPadControl : MonoBehaviour
    {
        public GameObject playPanel;
        static private PlayerPadControl instance = null;
        public int multiple = 1;

		/// <summary>
		/// Keeps the first instance in the static field. A later copy removes only its own
		/// component, not its GameObject.
		/// </summary>
		private void Awake()
        {
			if (instance == null)
			{
				instance = this;
			}
			else
			{
				Destroy(this);
			}
		}

		void Start()
        {
            InputCommon.RegisterPadDragEvent(TouchPadHandler);

        }

        public void TouchPadHandler(object sender, ControllerInteractionEventArgs args)
        {
            PlayerControllerStatus status;

            Vector2 delta = args.touchpadAxis;
            Library.LogManager.Debug("------ TouchPadMove " + " delta = " + delta);
            status = PlayControl.instance.GetCurrentStatus();
            if (status == PlayerControllerStatus.STARTED || status == PlayerControllerStatus.PAUSED)
            {
                int timeInMs;
                FileInfo info;
                int eventSpan = 0;

                playPanel.SetActive(true);
                // Horizontal wins only when strictly larger; equal magnitudes adjust volume.
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    PlayControl.instance.GetInfo(out info);
                    timeInMs = PlayControl.instance.GetCurrentTimeInMs();
                    // A full axis value of 1 seeks 10 s. For example, delta.x 0.5 gives 5000 ms,
                    // and times multiple 2 that is 10000 ms; the result is then clamped between 0
                    // and the file length.
                    eventSpan = (int)(delta.x * 10 * 1000);
                    timeInMs += eventSpan * multiple;

                    if (timeInMs < 0)
                    {
                        timeInMs = 0;
                    }
                    else if (timeInMs > info.fileTimeInMs)
                    {
                        timeInMs = info.fileTimeInMs;
                    }

                    PlayControl.instance.Seek(timeInMs);
                }
                else
                {
                    int volume = PlayControl.instance.GetVolume();

                    // The cast truncates toward zero: volume 100 with delta.y -0.25 gives 97.5,
                    // which is stored as 97 and then clamped to 0–255.
                    volume = (int)(volume + delta.y * 10);
                    volume = Mathf.Clamp(volume, 0, 255);
                    PlayControl.instance.SetVolume(volume);
                }
            }
        }
    }
}
