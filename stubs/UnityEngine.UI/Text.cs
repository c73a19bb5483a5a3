// Stand-in for Unity's text types: Font, CharacterInfo, FontStyle (UnityEngine) and UI Text, with a plain width estimate.
using UnityEngine.UI;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0 }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance;
    }

    /// <summary>A font without glyph art: a character's advance is half the font size, a full size for wide (CJK) characters.</summary>
    public sealed class Font : Object
    {
        private static Font s_Default;

        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        /// <summary>The font a new Text gets, as Unity gives Arial.</summary>
        internal static Font Default
        {
            get
            {
                if (s_Default == null)
                {
                    s_Default = new Font("Arial");
                }
                return s_Default;
            }
        }

        internal static int Advance(char c, int size)
        {
            if (size <= 0)
            {
                size = 14;
            }
            bool wide = c >= 0x1100 && (c <= 0x115F || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3) ||
                (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6));
            return wide ? size : (size + 1) / 2;
        }

        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal)
        {
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            info = new CharacterInfo { index = ch, size = size, style = style, advance = Advance(ch, size) };
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        private Font m_Font;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font != null ? m_Font : (m_Font = Font.Default); }
            set { m_Font = value; }
        }

        public int fontSize = 14;
        public FontStyle fontStyle = FontStyle.Normal;

        /// <summary>Width of the longest line by the font's advances.</summary>
        public virtual float preferredWidth
        {
            get
            {
                int best = 0;
                foreach (var line in m_Text.Split('\n'))
                {
                    int w = 0;
                    foreach (char c in line)
                    {
                        w += Font.Advance(c, fontSize);
                    }
                    best = System.Math.Max(best, w);
                }
                return best;
            }
        }

        /// <summary>Lines times the font size.</summary>
        public virtual float preferredHeight
        {
            get { return m_Text.Split('\n').Length * fontSize; }
        }
    }
}
