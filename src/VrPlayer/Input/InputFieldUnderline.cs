/*
 * Draws an underline under part of a UI Text. It clones the Text as a child and fills the clone
 * with underscores whose count approximates the width of the highlighted substring. The underline
 * is shifted right by the width of the text before it. Widths are sums of the font's character
 * advances at the Text's font size. Awake finds the child Text and Start makes the clone, so
 * drawing works only after Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VrPlayer.Input
{
    public class InputFieldUnderline : MonoBehaviour
    {
        Text linkText;
        Text underline;
        RectTransform underlineRt;

        private void Awake()
        {
            // Requires a child named "Text" that carries a Text component.
            linkText = transform.Find("Text").GetComponent<Text>();
        }

        public float GetCharacterWidth(string text)
        {
            Font currentFont = linkText.font;
            int fontSize = linkText.fontSize;

            //request all character
            currentFont.RequestCharactersInTexture(text, fontSize);

            CharacterInfo characterInfo;
            float totalWidth = 0.0f;
            // Width is the sum of advances; for example, three characters with advance 10 give 30.
            for (int i = 0; i < text.Length; ++i)
            {
                // Get the character info from the font
                currentFont.GetCharacterInfo(text[i], out characterInfo, fontSize);
                totalWidth += characterInfo.advance;
            }

            return totalWidth;
        }

        void Start()
        {
            //clone the input text as the underline
            underline = Instantiate(linkText, linkText.transform);
            // The clone sits under linkText with its text and style; DrawUnderline then replaces
            // its text with underscores.
            underline.name = @"Underline";

            underlineRt = underline.rectTransform;
        }

        public void CreateLink(string context)
        {
            // Example: "ab.com" gives highlight ".com", everything after the first two characters;
            // inputs of two characters or fewer give an empty highlight.
            int length = 2;
            string highlight = (context.Length > length) ? context.Substring(length) : string.Empty;
            DrawUnderline(context, highlight);
        }

        public void ClearUnderline()
        {
            underline.text = string.Empty;
        }

        //draw underline
        public void DrawUnderline(string context, string highlight)
        {
            string toLink = string.Empty;
            float startX = 0;
            float underlineWidth = 0;
            float characterWidth = GetCharacterWidth("_");
            float highlightWidth = 0;
            int scale = 0;

            // Does nothing when context is empty, highlight does not occur in it, or Start has not
            // yet created the underline.
            if (!string.IsNullOrEmpty(context) && context.Contains(highlight) && underline != null)
            {
                // Uses the last occurrence of highlight, so all text before it sets the horizontal
                // offset.
                toLink = context.Substring(0, context.LastIndexOf(highlight));
                startX = GetCharacterWidth(toLink);

                // Stretches the rect to fill the parent with zero offsets, then moves only its
                // local x to startX.
                underlineRt.offsetMax = Vector2.zero;
                underlineRt.offsetMin = Vector2.zero;

                underlineRt.anchorMax = Vector2.one;
                underlineRt.anchorMin = Vector2.zero;

                underlineRt.localPosition = new Vector3(startX, underlineRt.localPosition.y, underlineRt.localPosition.z);

                underlineWidth = GetCharacterWidth(highlight);
                // Example: highlight width 42 and underscore width 7 give 6 underscores; rounding
                // can make the underline differ from the highlight by up to half an underscore.
                scale = (int)Mathf.Round(underlineWidth / characterWidth);

                underline.text = string.Empty;
                for (int i = 0; i < scale; ++i)
                {
                    underline.text += "_";
                }
            }
        }
    }
}
