/*
 * Shows a single text prompt for about two seconds whenever DisplayMessage is called. The first
 * instance to wake becomes the shared instance and starts a 0.1-second repeating poll;
 * DisplayMessage only sets fields, and the poll shows the prompt on its next tick and hides it
 * after a fixed number of ticks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VrPlayer.Browser
{
    public class BrowserPromptMessage:MonoBehaviour
    {
        public static BrowserPromptMessage instance = null; 
        private const string promptStr = "Prompt";
        Text input;
        private int displayTimes = 0;
        private bool isDisplay = false;
        private const int MAX_TIME = 20;
        private GameObject promptObj;
        private string context = string.Empty;
        void Awake()
        {
            if (instance == null)
            {
                promptObj = transform.Find(promptStr).gameObject;
                instance = this;
                input = GetComponentInChildren<Text>(true);
                // The method is invoked by name, so renaming ThreadProccess silently stops the
                // poll.
                InvokeRepeating("ThreadProccess", 0.0f, 0.1f);
            }
            else
            {
                // Destroys only this duplicate component; its GameObject stays.
                Destroy(this);
            }
        }

        void OnDestroy()
        {
            CancelInvoke("ThreadProccess");
        }

        public void DisplayMessage(string message)
        {
            context = message;
            isDisplay = true;
            // Resetting to zero makes the next tick write the new text and restart the display
            // window, even while a message is showing.
            displayTimes = 0; 
        }

        void ThreadProccess()
        {
            if(isDisplay)
            {
                if(displayTimes == 0)
                {
                    input.text = context;
                    promptObj.SetActive(true);

                }
                // The post-increment compares before counting: the tick that shows the message
                // sees 0, and the tick that sees 20 (the 21st, about 2.0 s later) hides it.
                if(displayTimes++ >= MAX_TIME)
                {
                    displayTimes = 0;
                    isDisplay = false;
                    promptObj.SetActive(false);
                }
            }
        }
    }
}
