/*
 * Lets the up and down touchpad directions ramp the playback volume while held, mirroring the
 * value on a UI slider. A press is acted on only when no UI name is reported or the
 * player-controller UI is current. It loads the player's 0 to 255 volume into the slider, sets a
 * direction flag and starts a repeating Progress call every 0.1 seconds. Release cancels the
 * repetition and clears both flags. The slider object is shown and hidden only when the device is
 * not MainCamera.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.PlayController;
using VrPlayer.Views;
namespace VrPlayer.Output
{
    public class ControllerVolume : ControllerTouchpadHandler
    {
        public GameObject sliderTarget;

        public Slider slider;
        private bool pressDown;
        private bool pressUp;
        /// <summary>
        /// This is the step per tick; at 0.1-second ticks, a full sweep from 0 to 1 takes about 10
        /// seconds.
        /// </summary>
        private const float delta = 0.01f;
        public float currentVolume {
            get { return slider.value; }
        }

        PlayerControllerStatus m_PlayStatus { get { return PlayControl.instance.GetCurrentStatus(); } }

        public override void OnEnable()
        {
            base.OnEnable();
            // The slider is fetched again on every enable, after the base class has started
            // waiting for setup.
            slider = sliderTarget.GetComponent<Slider>();
        }

        /// <summary>
        /// Applies one step in the held direction, clamps the result to 0..1 and converts it to the
        /// player's 0 to 255 scale by truncation. For example, 0.5 plus 0.01 gives 0.51, and 0.51
        /// times 255 truncates to 130. With neither flag set, nothing changes.
        /// </summary>
        void Progress()
        {
            float temp = slider.value;
            int targetVolume = 0;
            if (pressDown)
            {
                temp -= delta;
                temp = Mathf.Clamp(temp, 0f, 1f);
                slider.value = temp;
                targetVolume = (int)(temp * 255.0f);
                PlayControl.instance.SetVolume(targetVolume);
            }
            else if (pressUp)
            {
                temp += delta;
                temp = Mathf.Clamp(temp, 0f, 1f);
                slider.value = temp;
                targetVolume = (int)(temp * 255f);
                PlayControl.instance.SetVolume(targetVolume);
            }
        }

        // 方向触摸上
        protected override void TouchpadUpPressed()
        {
            string currentUi = ViewRoot.GetCurrentUiName();
            if (currentUi != null && !currentUi.Equals("UGUI_PlayerController"))
            {//非播放界面音量条显示
                return;
            }
            if (device != VRTK.VRTK_DeviceFinder.Devices.MainCamera)
            {
                sliderTarget.SetActive(true);
            }
            pressUp = true;
            // The slider is resynced from the player first, so the ramp starts from the actual
            // volume rather than a stale slider value.
            slider.value = Mathf.Clamp(PlayControl.instance.GetVolume(), 0, 255) / 255f;
            this.InvokeRepeating("Progress", 0f, 0.1f);
        }

        // 方向触摸下
        protected override void TouchpadDownPressed()
        {
            string currentUi = ViewRoot.GetCurrentUiName();
            if (currentUi != null && !currentUi.Equals("UGUI_PlayerController"))
            {//非播放界面音量条显示
                return;
            }
            if (device != VRTK.VRTK_DeviceFinder.Devices.MainCamera)
            {
                sliderTarget.SetActive(true);
            }
            pressDown = true;
            slider.value = Mathf.Clamp(PlayControl.instance.GetVolume(), 0, 255) / 255f;
            this.InvokeRepeating("Progress", 0f, 0.1f);
        }

        // 方向触摸松开
        protected override void TouchpadReleased()
        {
            string currentUi = ViewRoot.GetCurrentUiName();
            // Unlike the press handlers, this check does not return while a ramp is running. A
            // ramp begun on the player UI is therefore still stopped if the current UI changes
            // before release.
            if (currentUi != null && !currentUi.Equals("UGUI_PlayerController") && !pressUp && !pressDown)
            {//非播放界面音量条显示
                return;
            }
            this.CancelInvoke("Progress");
            pressUp = false;
            pressDown = false;
            if (device != VRTK.VRTK_DeviceFinder.Devices.MainCamera)
            {
                sliderTarget.SetActive(false);
            }
        }
    }
}
