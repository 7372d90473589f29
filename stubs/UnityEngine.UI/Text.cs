// Stand-in for UnityEngine.UI.Text (Unity UI): a label's string and size, with an estimated preferred size; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private bool m_HorizontalWrap = true;
        [SerializeField] protected string m_Text = string.Empty;

        [System.NonSerialized] private TextGenerator m_TextCache;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache ?? (m_TextCache = new TextGenerator()); }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            var rt = rectTransform;
            var c = canvas;
            return new TextGenerationSettings
            {
                fontSize = m_FontSize,
                lineSpacing = m_LineSpacing,
                richText = m_RichText,
                scaleFactor = c != null ? c.scaleFactor : 1f,
                horizontalWrap = m_HorizontalWrap,
                generationExtents = extents,
                pivot = rt != null ? rt.pivot : new Vector2(0.5f, 0.5f)
            };
        }

        /// <summary>Width of the longest line at half the font size per character (no font metrics here).</summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (var line in m_Text.Split('\n'))
                {
                    if (line.Length > longest) longest = line.Length;
                }
                return longest * m_FontSize * TextGenerator.AdvancePerFontSize;
            }
        }

        public virtual float preferredHeight
        {
            // Counts explicit newlines only, so wrapped lines add no height, unlike Unity, which
            // measures the wrapped text at the rect's width.
            get { return m_Text.Split('\n').Length * m_FontSize * m_LineSpacing; }
        }

        public virtual int layoutPriority { get { return 0; } }
    }
}
