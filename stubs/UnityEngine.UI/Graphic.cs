// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity UI): colour, material and mesh data of a UI element; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                {
                    s_DefaultUI = new Material(Shader.Find("UI/Default"));
                }
                return s_DefaultUI;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public virtual Texture mainTexture
        {
            // This stub gives null here, where Unity's Graphic gives the white texture.
            get { return null; }
        }

        public RectTransform rectTransform
        {
            get
            {
                var rt = transform as RectTransform;
                return rt != null ? rt : GetComponent<RectTransform>();
            }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public Rect GetPixelAdjustedRect()
        {
            var rt = rectTransform;
            // The rect comes back unchanged. Unity snaps it to whole pixels when the canvas is
            // pixel perfect and not in world space.
            return rt != null ? rt.rect : new Rect();
        }

        /// <summary>The mesh the element would draw: a quad over its rect in its colour, unless a subclass fills it.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    /// <summary>
    /// The body is empty here, while Unity's MaskableGraphic adds the maskable flag and clipping by
    /// masks and RectMask2D.
    /// </summary>
    public abstract class MaskableGraphic : Graphic
    {
    }
}
