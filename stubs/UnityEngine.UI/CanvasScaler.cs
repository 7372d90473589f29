// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI): the reference resolution and match setting, and the scale factor they give the canvas.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ScaleWithScreenSize;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] [Range(0, 1)] private float m_MatchWidthOrHeight;
        [SerializeField] private float m_ReferencePixelsPerUnit = 100f;

        public ScaleMode uiScaleMode
        {
            get { return m_UiScaleMode; }
            set { m_UiScaleMode = value; Handle(); }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; Handle(); }
        }

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; Handle(); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Handle();
        }

        /// <summary>
        /// Gives the canvas its scale factor as Unity's "match width or height" mode does: a
        /// logarithmic blend of the width and height ratios of the screen to the reference.
        /// </summary>
        private void Handle()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null) return;
            canvas.referencePixelsPerUnit = m_ReferencePixelsPerUnit;
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize || m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f)
            {
                canvas.scaleFactor = 1f;
                return;
            }
            float logWidth = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2f);
            float logHeight = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2f);
            float logWeighted = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
            canvas.scaleFactor = Mathf.Pow(2f, logWeighted);
        }
    }
}
