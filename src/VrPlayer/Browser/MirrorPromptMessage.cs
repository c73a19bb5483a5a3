/*
 * Shows a text message for about two seconds. DisplayMessage activates the object, which starts a
 * 0.1-second poll in OnEnable. The poll writes the text on its first tick and hides the object
 * once the counter passes MAX_TIME.
 */
using UnityEngine;
using UnityEngine.UI;
using VrPlayer.Library;

namespace VrPlayer.Browser
{
    public class MirrorPromptMessage : MonoBehaviour
    {
        private Text input;
        private int displayTimes;
        private bool isDisplay;
        private string context = string.Empty;
        private const int MAX_TIME = 20;

        private void Awake()
        {
            input = GetComponentInChildren<Text>(true);
        }

        private void OnEnable()
        {
            InvokeRepeating("ThreadProccess", 0, 0.1f);
        }

        private void OnDisable()
        {
            CancelInvoke("ThreadProccess");
        }

        public void DisplayMessage(string message)
        {
            gameObject.SetActive(true);
            context = message;
            isDisplay = true;
            displayTimes = 0;
        }

        private void ThreadProccess()
        {
            if (isDisplay)
            {
                if (displayTimes == 0)
                {
                    input.text = context;
                }

                // Post-increment: the check succeeds when the counter is already 20, on the 21st
                // tick, about 2 seconds after the first.
                if (displayTimes++ >= MAX_TIME)
                {
                    displayTimes = 0;
                    isDisplay = false;
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
