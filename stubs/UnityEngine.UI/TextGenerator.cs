// Stand-in for UnityEngine.TextGenerator, TextGenerationSettings, UICharInfo and UILineInfo (Unity text module): an estimated fixed-advance text layout.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public bool horizontalWrap;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    /// <summary>
    /// Lays text out with a fixed advance of half the font size per character and lines of the
    /// font size times the line spacing, wrapping at the extents' width when asked. No font
    /// metrics exist here, so this is the estimate every text stand-in uses.
    /// </summary>
    public sealed class TextGenerator
    {
        internal const float AdvancePerFontSize = 0.5f;

        private readonly List<UICharInfo> m_Characters = new List<UICharInfo>();
        private readonly List<UILineInfo> m_Lines = new List<UILineInfo>();

        public IList<UICharInfo> characters { get { return m_Characters; } }
        public IList<UILineInfo> lines { get { return m_Lines; } }
        public int characterCount { get { return m_Characters.Count; } }
        public int lineCount { get { return m_Lines.Count; } }

        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context)
        {
            // The context is ignored and nothing is logged; Unity logs any generation error
            // against that object.
            return Populate(str, settings);
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Characters.Clear();
            m_Lines.Clear();
            str = str ?? string.Empty;

            float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            float advance = settings.fontSize * AdvancePerFontSize * scale;
            float spacing = settings.lineSpacing > 0f ? settings.lineSpacing : 1f;
            int lineHeight = Mathf.RoundToInt(settings.fontSize * spacing * scale);
            float left = -settings.pivot.x * settings.generationExtents.x;
            float top = (1f - settings.pivot.y) * settings.generationExtents.y;
            float maxWidth = settings.generationExtents.x;

            float x = left;
            float y = top;
            m_Lines.Add(new UILineInfo { startCharIdx = 0, height = lineHeight, topY = y, leading = 0f });
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                bool wraps = settings.horizontalWrap && maxWidth > 0f && x > left && x + advance - left > maxWidth;
                if (wraps)
                {
                    x = left;
                    y -= lineHeight;
                    m_Lines.Add(new UILineInfo { startCharIdx = i, height = lineHeight, topY = y, leading = 0f });
                }
                m_Characters.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = c == '\n' ? 0f : advance });
                if (c == '\n')
                {
                    x = left;
                    y -= lineHeight;
                    m_Lines.Add(new UILineInfo { startCharIdx = i + 1, height = lineHeight, topY = y, leading = 0f });
                }
                else
                {
                    x += advance;
                }
            }
            // Always succeeds here, where Unity returns false if generation fails, such as with no
            // font.
            return true;
        }
    }
}
