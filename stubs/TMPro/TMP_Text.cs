// Stand-in for TMPro.TMP_Text, TextMeshProUGUI and TextMeshPro (TextMesh Pro): a label's text, font and style, with an estimated fixed-advance layout for its character, mesh and page data; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        // No glyph metrics exist here: every character advances half the font size and a line is
        // the font size high.
        private const float AdvancePerFontSize = 0.5f;
        private const float LineHeightPerFontSize = 1f;

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected Material m_sharedMaterial;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] protected bool m_enableWordWrapping = true;
        [SerializeField] protected TextOverflowModes m_overflowMode = TextOverflowModes.Overflow;
        [SerializeField] protected bool m_isRichText = true;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;

        [System.NonSerialized] private TMP_TextInfo m_textInfo;
        [System.NonSerialized] private bool m_havePropertiesChanged = true;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value) return;
                m_text = value ?? string.Empty;
                m_havePropertiesChanged = true;
            }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set { m_fontAsset = value; m_havePropertiesChanged = true; }
        }

        /// <summary>The material set on the label, else its font's material.</summary>
        public virtual Material fontSharedMaterial
        {
            get
            {
                if (m_sharedMaterial != null) return m_sharedMaterial;
                return m_fontAsset != null ? m_fontAsset.material : null;
            }
            set { m_sharedMaterial = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; m_havePropertiesChanged = true; }
        }

        /// <summary>
        /// Styles are stored but not applied here, so UpperCase or LowerCase leave the characters
        /// as given, unlike TextMesh Pro.
        /// </summary>
        public FontStyles fontStyle
        {
            get { return m_fontStyle; }
            set { m_fontStyle = value; m_havePropertiesChanged = true; }
        }

        /// <summary>
        /// The layout here never reads alignment: lines start at the rect's left edge and run down
        /// from its top, unlike TextMesh Pro, which places text by this value.
        /// </summary>
        public TextAlignmentOptions alignment
        {
            get { return m_textAlignment; }
            set { m_textAlignment = value; }
        }

        public bool enableWordWrapping
        {
            get { return m_enableWordWrapping; }
            set { m_enableWordWrapping = value; m_havePropertiesChanged = true; }
        }

        public TextOverflowModes overflowMode
        {
            get { return m_overflowMode; }
            set { m_overflowMode = value; m_havePropertiesChanged = true; }
        }

        public bool richText
        {
            get { return m_isRichText; }
            set { m_isRichText = value; m_havePropertiesChanged = true; }
        }

        /// <summary>
        /// The layout here never reads this value, so every character stays in the text info and
        /// mesh, unlike TextMesh Pro, which shows only this many.
        /// </summary>
        public int maxVisibleCharacters
        {
            get { return m_maxVisibleCharacters; }
            set { m_maxVisibleCharacters = value; }
        }

        public float alpha
        {
            get { return color.a; }
            set
            {
                var c = color;
                c.a = value;
                color = c;
                m_havePropertiesChanged = true;
            }
        }

        public override Color color
        {
            get { return base.color; }
            set { base.color = value; m_havePropertiesChanged = true; }
        }

        /// <summary>The data of the last layout; laid out again when the text or its settings changed.</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_textInfo == null || m_havePropertiesChanged)
                {
                    ForceMeshUpdate();
                }
                return m_textInfo;
            }
        }

        public void ForceMeshUpdate()
        {
            m_textInfo = GenerateTextInfo(m_text);
            m_havePropertiesChanged = false;
        }

        /// <summary>Lays out the given text with this label's settings without changing its text.</summary>
        public TMP_TextInfo GetTextInfo(string text)
        {
            return GenerateTextInfo(text);
        }

        /// <summary>Nothing is drawn, so there is no mesh to upload the arrays to.</summary>
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags)
        {
        }

        private TMP_TextInfo GenerateTextInfo(string source)
        {
            source = source ?? string.Empty;
            var info = new TMP_TextInfo(this);

            var chars = new List<TMP_CharacterInfo>();
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                // Any run from '<' to the next '>' with something between is dropped as a tag,
                // whatever it says, while TextMesh Pro removes only tags it knows.
                if (m_isRichText && c == '<')
                {
                    int close = source.IndexOf('>', i + 1);
                    if (close > i + 1)
                    {
                        i = close;
                        continue;
                    }
                }
                chars.Add(new TMP_CharacterInfo { character = c, index = i, isVisible = !char.IsWhiteSpace(c) });
            }

            var rt = rectTransform;
            Rect rect = rt != null ? rt.rect : new Rect();
            float advance = m_fontSize * AdvancePerFontSize;
            float lineHeight = m_fontSize * LineHeightPerFontSize;
            bool wrap = m_enableWordWrapping && rect.width > 0f;
            int linesPerPage = m_overflowMode == TextOverflowModes.Page && rect.height > 0f
                ? Mathf.Max(1, Mathf.FloorToInt(rect.height / lineHeight))
                : int.MaxValue;

            int line = 0;
            float x = 0f;
            int visibleCount = 0;
            for (int n = 0; n < chars.Count; n++)
            {
                var ci = chars[n];
                if (ci.character == '\n')
                {
                    ci.lineNumber = line;
                    line++;
                    x = 0f;
                }
                else
                {
                    if (wrap && x > 0f && x + advance > rect.width)
                    {
                        line++;
                        x = 0f;
                    }
                    ci.lineNumber = line;
                    float left = rect.xMin + x;
                    float top = rect.yMax - line * lineHeight;
                    ci.bottomLeft = new Vector3(left, top - lineHeight, 0f);
                    ci.topRight = new Vector3(left + advance, top, 0f);
                    x += advance;
                }
                ci.pageNumber = linesPerPage == int.MaxValue ? 0 : ci.lineNumber / linesPerPage;
                ci.materialReferenceIndex = 0;
                if (ci.isVisible)
                {
                    ci.vertexIndex = visibleCount * 4;
                    visibleCount++;
                }
                chars[n] = ci;
            }

            // A buffer of which characterCount entries are in use: never empty, even for empty text.
            info.characterInfo = chars.Count > 0 ? chars.ToArray() : new TMP_CharacterInfo[1];
            info.characterCount = chars.Count;
            info.lineCount = chars.Count == 0 ? 0 : line + 1;

            var mesh = new TMP_MeshInfo
            {
                vertexCount = visibleCount * 4,
                vertices = new Vector3[visibleCount * 4],
                colors32 = new Color32[visibleCount * 4],
            };
            Color32 color32 = color;
            foreach (var ci in info.characterInfo)
            {
                if (!ci.isVisible) continue;
                int v = ci.vertexIndex;
                mesh.vertices[v] = ci.bottomLeft;
                mesh.vertices[v + 1] = new Vector3(ci.bottomLeft.x, ci.topRight.y, 0f);
                mesh.vertices[v + 2] = ci.topRight;
                mesh.vertices[v + 3] = new Vector3(ci.topRight.x, ci.bottomLeft.y, 0f);
                for (int k = 0; k < 4; k++) mesh.colors32[v + k] = color32;
            }
            info.meshInfo = new[] { mesh };

            var pages = new List<TMP_PageInfo>();
            for (int n = 0; n < info.characterCount; n++)
            {
                int page = info.characterInfo[n].pageNumber;
                while (pages.Count <= page)
                {
                    pages.Add(new TMP_PageInfo { firstCharacterIndex = n, lastCharacterIndex = n });
                }
                var p = pages[page];
                p.lastCharacterIndex = n;
                pages[page] = p;
            }
            if (pages.Count == 0)
            {
                pages.Add(new TMP_PageInfo { firstCharacterIndex = 0, lastCharacterIndex = -1 });
            }
            info.pageInfo = pages.ToArray();
            info.pageCount = pages.Count;
            return info;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
