/*
 * Measures text in pixels from the per-character advance widths of a UI Text's font at its size
 * and style, either cutting a string to a width or summing its whole width. Both request the
 * characters into the font texture first so GetCharacterInfo reports their metrics.
 */
namespace VrPlayer.UGUI
{
    using UnityEngine;
    using UnityEngine.UI;

    public static class TextStrip
    {
        /// <summary>
        /// Default limit, in the same pixel units as a character's advance.
        /// </summary>
        const int MAX_WIDTH = 100;

        /// <summary>
        /// Strip a text to match the max width.
        /// </summary>
        /// <param name="input">Input.</param>
        /// <param name="baseFont">Base font.</param>
        /// <param name="maxWidth">Max width.</param>
        public static string StripLength(string input, Text baseFont, int maxWidth = MAX_WIDTH)
        {
            int iW = 0;

            // Empty input or a missing Text gives null, not an empty string.
            if (string.IsNullOrEmpty(input)){
                return null;
            }

            if (baseFont == null) {
                return null;
            }

            Font font = baseFont.font;

            font.RequestCharactersInTexture(input, baseFont.fontSize, baseFont.fontStyle);

            CharacterInfo characterInfo = new CharacterInfo ();
            char[] characters = input.ToCharArray();
            int iNum = 0;
            for (int i = 0 ; i < characters.Length; ++i)
            {
                font.GetCharacterInfo(characters[i], out characterInfo, baseFont.fontSize, baseFont.fontStyle);
                int calculateValue = iW + characterInfo.advance;
                if (calculateValue > maxWidth)
                {
                    // The character that crosses the limit is kept if it overshoots by no more
                    // than the gap left before it. Example: limit 100, width so far 95: an advance
                    // of 8 reaches 103, overshooting by 3 against a gap of 5, so it is kept; an
                    // advance of 12 reaches 107, overshooting by 7, so it is dropped.
                    if (Mathf.Abs(calculateValue - maxWidth) > Mathf.Abs(maxWidth - iW)) {
                        break;
                    } else {
                        iW = calculateValue;
                        iNum++;
                        break;
                    }
                }
                iW += characterInfo.advance;
                iNum++;
            }
            // Can return an empty string when even the first character overshoots by more than the
            // whole limit.
            return input.Substring(0, iNum);
        }

        /// <summary>
        /// Calculates the length of text.
        /// </summary>
        /// <returns>The length of text.</returns>
        /// <param name="message">Message.</param>
        /// <param name="baseFont">Base font.</param>
        public static int CalculateLengthOfText(string message, Text baseFont)
        {
            if (string.IsNullOrEmpty(message) || (baseFont == null)) {
                // -1 marks invalid input, keeping it apart from a measured width.
                return -1;
            }

            int totalLength = 0;
            Font font = baseFont.font;

            font.RequestCharactersInTexture(message, baseFont.fontSize, baseFont.fontStyle);

            CharacterInfo characterInfo = new CharacterInfo ();
            char[] characters = message.ToCharArray();

            foreach (char c in characters)
            {
                font.GetCharacterInfo(c, out characterInfo, baseFont.fontSize, baseFont.fontStyle);
                totalLength += characterInfo.advance;
            }
            return totalLength;
        }
    }
}
