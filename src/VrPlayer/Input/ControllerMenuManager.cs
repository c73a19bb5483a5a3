/*
 * Shows or hides three optional panels (tooltips, play panel, keyboard) by joystick menu mode. The
 * mode follows player play and stop status and keyboard open and close events. Two flags record
 * whether playback and keyboard input are active, and the keyboard takes priority: while it is
 * open, play status changes only update the flag. Closing the keyboard restores player or normal
 * mode from that flag. The player status listener is attached only once PlayControl.instance
 * exists, which a coroutine started in OnEnable polls for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VrPlayer.PlayController;

namespace VrPlayer.Input
{
    public class ControllerMenuManager : MonoBehaviour
    {
        public GameObject tooltips;
        public GameObject playPanel;
        public GameObject keyboard;

        /// <summary>
        /// A true value is handled as the keyboard opening and false as it closing; this component
        /// listens only between OnEnable and OnDisable.
        /// </summary>
        public InputSwitchEvent KeyboardSwitchStatusEvent = new InputSwitchEvent();

        private bool m_PlayStart = false;
        private bool m_InputStart = false;

        private void OnEnable()
        {
            // Every enable starts in normal mode, whatever the flags held before.
            JoystickModeHandler(Joystick_MenuMode.JoystickNormal);
            KeyboardSwitchStatusEvent.AddListener(OnKeyInputStatusChange);
            // Started by name so that OnDisable can stop it with the same string.
            StartCoroutine("WaitForPlayerSetup");
        }

        private IEnumerator WaitForPlayerSetup()
        {
            while (PlayControl.instance == null)
            {
                // Polls every 0.1 seconds, so the status listener is attached up to about that
                // long after the instance appears.
                yield return new WaitForSeconds(0.1f);
            }
            PlayControl.instance.playerStatusEvent.AddListener(OnPlayerStatusChange);
        }

        private void OnDisable()
        {
            // Guarded because the instance may never have appeared while this component was
            // enabled.
            if (PlayControl.instance != null)
                PlayControl.instance.playerStatusEvent.RemoveListener(OnPlayerStatusChange);
            KeyboardSwitchStatusEvent.RemoveListener(OnKeyInputStatusChange);
            StopCoroutine("WaitForPlayerSetup");
        }

        private void OnPlayerStatusChange(PlayController_Status status)
        {
            if (status == PlayController_Status.ControllerPlay)
            {
                m_PlayStart = true;
                // While the keyboard is open, the mode is left alone and only the flag records
                // playback, so closing the keyboard can return to player mode.
                if (m_InputStart == false)
                {
                    JoystickModeHandler(Joystick_MenuMode.JoystickPlayer);
                }
            }
            else if (status == PlayController_Status.ControllerStop)
            {
                m_PlayStart = false;
                if (m_InputStart == false)
                {
                    JoystickModeHandler(Joystick_MenuMode.JoystickNormal);
                }
            }
        }

        private void OnKeyInputStatusChange(bool open)
        {
            if (open)
            {
                m_InputStart = true;
                JoystickModeHandler(Joystick_MenuMode.JoystickInput);
            }
            else
            {
                m_InputStart = false;
                // Example: playback starts, the keyboard opens, then it closes; m_PlayStart is
                // still true, so player mode comes back instead of normal.
                if (m_PlayStart == true)
                {
                    JoystickModeHandler(Joystick_MenuMode.JoystickPlayer);
                }
                else
                {
                    JoystickModeHandler(Joystick_MenuMode.JoystickNormal);
                }
            }
        }

        public void ClickBrowserEditor(bool focus)
        {
            // Ignored while inactive or disabled. This path sets no flags, so focus false always
            // selects normal mode, even during playback.
            if (this.isActiveAndEnabled)
            {
                if (focus)
                    JoystickModeHandler(Joystick_MenuMode.JoystickInput);
                else
                    JoystickModeHandler(Joystick_MenuMode.JoystickNormal);
            }
        }

        public void JoystickModeHandler(Joystick_MenuMode mode)
        {
            // Player mode shows tooltips and the play panel, input mode shows only the keyboard,
            // and any other mode shows only tooltips; unassigned panels are skipped.
            switch (mode)
            {
                case Joystick_MenuMode.JoystickPlayer:
                    if (tooltips != null)
                        tooltips.SetActive(true);
                    if (keyboard != null)
                        keyboard.SetActive(false);
                    if (playPanel != null)
                        playPanel.SetActive(true);
                    break;
                case Joystick_MenuMode.JoystickInput:
                    if (tooltips != null)
                        tooltips.SetActive(false);
                    if (keyboard != null)
                        keyboard.SetActive(true);
                    if (playPanel != null)
                        playPanel.SetActive(false);
                    break;
                default:
                    if (tooltips != null)
                        tooltips.SetActive(true);
                    if (keyboard != null)
                        keyboard.SetActive(false);
                    if (playPanel != null)
                        playPanel.SetActive(false);
                    break;
            }
        }
    }
}
