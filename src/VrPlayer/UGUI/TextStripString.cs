/*
 * Shows the suffix of the parent object's name, cut to the width of this Text. While rolling,
 * every 50 frames it shows the string from a moving start index, advancing one character until the
 * rest fits and then starting over.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.UI;

    internal class TextStripString : MonoBehaviour 
    {
        private const int MAX_WIDTH = 100;
        private Text textFont;
        private int textWidth;
        private string baseString;
        private int curIndex = 0;
        private int frames = 50;
        private bool rolling = false;

        void Awake ()
        {
            textFont = GetComponent<Text>();
            // Width is read once, so later layout changes are not picked up.
            textWidth = (int)GetComponent<RectTransform>().rect.width;
        }

        void Start()
        {
            baseString = Library.Library.GetPostfix(transform.parent.gameObject.name);
            textFont.text = TextStrip.StripLength(baseString, textFont, textWidth);
        }

        public void EnableRolling(bool enable)
        {
            rolling = enable;
            if (!rolling) {
                // Stopping restores the cut-down text at once instead of leaving a partly scrolled
                // one.
                textFont.text = TextStrip.StripLength(baseString, textFont, textWidth);
            }
        }

        void Update()
        {
            if (rolling && (Time.frameCount % frames == 0))
            {
                string text = baseString.Substring(curIndex);

                // The fitting text is still shown this step; resetting the index makes the next
                // step show the full string again.
                if (TextStrip.CalculateLengthOfText(text, textFont) <= textWidth) { // from zero index
                    curIndex = 0;
                } else {
                    curIndex++;
                }
                textFont.text = text;
            }
        }
    }
}
