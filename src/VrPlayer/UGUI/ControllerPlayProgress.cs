namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.UI;
    using VrPlayer.PlayController;
    using VrPlayer.Views;

    /// <summary>
    /// Touchpad seeking on the player's progress bar: while left or right is held the bar steps
    /// back or forth, and on release the player seeks to the bar's position. Only while the player
    /// view is on top and a file is playing or paused.
    /// </summary>
    public class ControllerPlayProgress : ControllerTouchpadHandler
    {
        private const string progressPath = "UGUI_MainController/Progress/ProgressBar";
        private const string playerViewName = "UGUI_PlayerController";
        private const float delta = 0.01f;
        private const float interval = 0.1f;

        protected bool touchpadLeftPressed;
        protected bool touchpadRightPressed;

        private Slider m_Progress;
        private int m_DurationMs;

        private Slider progress
        {
            get
            {
                if (m_Progress == null)
                {
                    Transform bar = transform.Find(progressPath);
                    m_Progress = bar != null ? bar.GetComponent<Slider>() : GetComponentInChildren<ProcessSlider>(true);
                }
                return m_Progress;
            }
        }

        public override void OnDisable()
        {
            StopStepping();
            base.OnDisable();
        }

        protected override void TouchpadLeftPressed()
        {
            base.TouchpadLeftPressed();
            BeginStepping(false);
        }

        protected override void TouchpadRightPressed()
        {
            base.TouchpadRightPressed();
            BeginStepping(true);
        }

        protected override void TouchpadReleased()
        {
            base.TouchpadReleased();
            if (touchpadLeftPressed || touchpadRightPressed)
            {
                StopStepping();
                PlayControl.instance.Seek((int)(m_DurationMs * progress.value));
            }
        }

        private void BeginStepping(bool forward)
        {
            if (ViewRoot.GetCurrentUiName() != playerViewName || PlayControl.instance == null || progress == null)
            {
                return;
            }
            PlayerControllerStatus status = PlayControl.instance.GetCurrentStatus();
            FileInfo info;
            if ((status != PlayerControllerStatus.STARTED && status != PlayerControllerStatus.PAUSED)
                || !PlayControl.instance.GetInfo(out info) || info == null || info.fileTimeInMs <= 0)
            {
                return;
            }
            m_DurationMs = info.fileTimeInMs;
            touchpadRightPressed = forward;
            touchpadLeftPressed = !forward;
            progress.value = Mathf.Clamp((float)PlayControl.instance.GetCurrentTimeInMs() / m_DurationMs, 0f, 1f);
            CancelInvoke("StepProgress");
            InvokeRepeating("StepProgress", 0f, interval);
        }

        private void StepProgress()
        {
            progress.value = Mathf.Clamp(progress.value + (touchpadRightPressed ? delta : -delta), 0f, 1f);
        }

        private void StopStepping()
        {
            CancelInvoke("StepProgress");
            touchpadLeftPressed = false;
            touchpadRightPressed = false;
        }
    }
}
