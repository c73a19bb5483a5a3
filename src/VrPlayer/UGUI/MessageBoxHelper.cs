/*
 * Shows a short message in a child Text for about two seconds. DisplayMessage only stores the text
 * and resets a counter. ThreadProccess runs every 0.1 s through InvokeRepeating started in Awake;
 * it shows the text on its first tick and hides it once the count passes MAX_TIME.
 */
namespace VrPlayer.UGUI
{    
    using UnityEngine;
    using UnityEngine.UI;

    public class MessageBoxHelper : MonoBehaviour
    {
        public static MessageBoxHelper instance = null;
        private Text messageText;
        private int displayTimes;
        private bool isDisplay;
        private const int MAX_TIME = 20;
        private string context = string.Empty;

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

            messageText = GetComponentInChildren<Text>(true);

            InvokeRepeating("ThreadProccess", 0.0f, 0.1f);
        }

        /// <summary>
        /// Calling this while a message is shown restarts the count, so the new text replaces the
        /// old one on the next tick and gets the full time.
        /// </summary>
        public void DisplayMessage(string message)
        {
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
                    messageText.text = context;
                    messageText.gameObject.SetActive(true);
                }
                //increase display times
                if ((displayTimes++) >= MAX_TIME)
                {
                    // The check reads the count before incrementing, so it sees 0 through 20. The
                    // text therefore hides on the 21st tick, 2 s after the tick that showed it.
                    displayTimes = 0;
                    isDisplay = false;
                    messageText.gameObject.SetActive(false);
                }
            }
        }
    }
}
