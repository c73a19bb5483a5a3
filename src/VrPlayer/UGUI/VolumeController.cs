/*
 * Keeps a UI volume slider, its percentage label and the player volume in step. Slider values in
 * 0..1 are scaled to 0..255 and sent to PlayControl; on enable the slider is loaded from the
 * player volume divided by 255. Every 0.1 s TouchpadProcess copies the volume from a
 * ControllerVolume on the left or right VR controller while that controller's slider is active;
 * the right hand is applied last, so it wins when both are active. The mute button sends 0 or the
 * slider's value without moving the slider.
 */
using UnityEngine;
using UnityEngine.UI;
using VRTK;
using VrPlayer.Library;
using VrPlayer.Output;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{ 
    public class VolumeController : MonoBehaviour
    {
        private Slider volumeSlider;
        private Text labelText;
        private const float delta = 0.02f;
        private bool mute;

        private ControllerVolume _leftVolume;
        private ControllerVolume leftVolume
        {
            get
            {
                GameObject controller = null;
                if (_leftVolume == null)
                {
                    // Looked up lazily and cached once found; until the controller exists, every
                    // access searches again.
                    controller = VRTK_DeviceFinder.GetControllerLeftHand(false);
                    if (controller != null)
                    {
                        _leftVolume = controller.GetComponentInChildren<ControllerVolume>();
                    }
                }

                return _leftVolume;
            }
        }

        private ControllerVolume _rightVolume;
        private ControllerVolume rightVolume
        {
            get
            {
                GameObject controller = null;
                if (_rightVolume == null)
                {
                    controller = VRTK_DeviceFinder.GetControllerRightHand(false);
                    if (controller != null)
                    {
                        _rightVolume = controller.GetComponentInChildren<ControllerVolume>();
                    }
                }

                return _rightVolume;
            }
        }

        private void Awake()
        {
            // Includes inactive children, so the slider and button are found even while hidden;
            // the child named Label must have a Text.
            volumeSlider = GetComponentInChildren<Slider>(true);
            volumeSlider.onValueChanged.AddListener(OnValueChanged);


            var button = GetComponentInChildren<Button>(true);
            button.onClick.AddListener(MuteButtonClick);

            labelText = transform.Find("Label").GetComponent<Text>();
        }


        private void TouchpadProcess()
        {
            if (leftVolume != null)
            {
                if (leftVolume.slider != null && leftVolume.slider.isActiveAndEnabled)
                {
                    // Slider raises onValueChanged only when the value actually changes, so an
                    // unchanged controller volume sends nothing to the player.
                    volumeSlider.value = leftVolume.currentVolume;
                }
            }

            if (rightVolume != null)
            {
                if (rightVolume.slider != null && rightVolume.slider.isActiveAndEnabled)
                {
                    volumeSlider.value = rightVolume.currentVolume;
                }
            }
        }

        private void OnEnable()
        {
            // Example: a player volume of 128 gives about 0.502 here and a label of 50.
            volumeSlider.value = Mathf.Clamp(PlayControl.instance.GetVolume() / 255f,0f,1f);
            InvokeRepeating("TouchpadProcess", 0, 0.1f);
            // Still needed when the assignment above left the value unchanged, because then no
            // callback updates the label.
            labelText.text = Mathf.RoundToInt(volumeSlider.value * 100).ToString();


        }

        private void OnDisable()
        {
            CancelInvoke("TouchpadProcess");
        }

        private void MuteButtonClick()
        {
            if (mute)
            {
                // Unmuting resends the slider's current value; muting sends 0 but leaves the
                // slider in place, so the label shows 0 until the slider next moves.
                OnValueChanged(volumeSlider.value);
            }
            else
            {
                OnValueChanged(0);
            }
            mute = !mute;
        }

        private void OnValueChanged(float value)
        {
            labelText.text = Mathf.RoundToInt(value * 100).ToString();
            if (value >= 0 && value <= 1)
            {
               
                LogManager.Info("VolumeController OnValueChanged value " + value);
                // The cast truncates: 0.5 gives 127, and 1.0 gives 255.
                int adjustVolume = (int)(value * 255);//255可变(公式)
                PlayControl.instance.SetVolume(adjustVolume);
            }
        }
    }
}
