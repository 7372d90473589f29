// Stand-in for UnityEngine.UI.Image and RawImage (Unity UI): sprite/texture, fill and size data of a UI picture; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] [Range(0, 1)] private float m_FillAmount = 1.0f;
        private Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set { m_FillMethod = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public override Texture mainTexture
        {
            get
            {
                var s = overrideSprite;
                if (s != null) return s.texture;
                // Without a sprite this gives the material's texture, which may be null. Unity's
                // Image gives the white texture when neither a sprite nor a material texture is
                // set.
                return material != null ? material.mainTexture : null;
            }
        }

        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = 100f;
                var s = overrideSprite;
                if (s != null) spritePixelsPerUnit = s.pixelsPerUnit;
                float referencePixelsPerUnit = 100f;
                var c = canvas;
                if (c != null) referencePixelsPerUnit = c.referencePixelsPerUnit;
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        /// <summary>Sizes the rect to the sprite's pixel size, as Unity does (anchors collapse to their mean).</summary>
        public virtual void SetNativeSize()
        {
            var s = overrideSprite;
            var rt = rectTransform;
            if (s == null || rt == null) return;
            float w = s.rect.width / pixelsPerUnit;
            float h = s.rect.height / pixelsPerUnit;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
        }

        public virtual float preferredWidth
        {
            // This is always the sprite's full rect divided by pixelsPerUnit, and preferredHeight
            // works the same way. For the Sliced and Tiled types, Unity's Image uses the sprite's
            // border size instead.
            get { var s = overrideSprite; return s == null ? 0f : s.rect.width / pixelsPerUnit; }
        }

        public virtual float preferredHeight
        {
            get { var s = overrideSprite; return s == null ? 0f : s.rect.height / pixelsPerUnit; }
        }

        public virtual int layoutPriority { get { return 0; } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public override Texture mainTexture
        {
            get
            {
                if (m_Texture != null) return m_Texture;
                // As in Image, the fallback can be null, where Unity's RawImage gives the white
                // texture.
                return material != null ? material.mainTexture : null;
            }
        }
    }
}
