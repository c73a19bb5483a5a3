/*
 * Shows or hides one menu page and starts or stops what belongs to it. Enable activates the page
 * and opens the browser at the home page for the Internet page. Disable hides it and closes the
 * browser, or for other pages the media player. The serialized selected flag makes repeated calls
 * do nothing, so its inspector value must match whether the page starts active.
 */
using UnityEngine;
using VrPlayer.Environment;
using VrPlayer.Browser;
using VrPlayer.PlayController;

namespace VrPlayer.UGUI
{
    public class MenuSwitch : MonoBehaviour
    {
        public enum MenuOption
        {
            Internet,
            Files,
            Videos,
        }
        [SerializeField]
        private bool selected = false;
        [SerializeField]
        private MenuOption type;

        public void Enable()
        {
            if (!selected)
            {
                gameObject.SetActive(true);
                if(type == MenuOption.Internet)
                {
                    BrowserControl.instance.Open(EnvironmentVariable.homePageAddress);
                }
                // Set after opening so a second Enable call does not open the home page again.
                selected = true;
            }
        }

        public void Disable()
        {
            if (selected)
            {
                gameObject.SetActive(false);
                if(type == MenuOption.Internet)
                {
                    BrowserControl.instance.Close();
                }
                else
                {
                    // Files and Videos pages both close the media player when hidden.
                    PlayControl.instance.CloseMediaPlayer();
                }

                selected = false;
            }
        }
    }
}
