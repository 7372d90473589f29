// Stand-in for UnityEngine.Canvas and UnityEngine.CanvasGroup (Unity UI module): sorting, camera, scale and group alpha/interaction as data.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private Camera m_WorldCamera;
        private int m_SortingOrder;
        private float m_ScaleFactor = 1f;
        private float m_ReferencePixelsPerUnit = 100f;

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        /// <summary>Set by a CanvasScaler on the same object; 1 otherwise.</summary>
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value > 0f ? value : m_ScaleFactor; }
        }

        public float referencePixelsPerUnit
        {
            get { return m_ReferencePixelsPerUnit; }
            set { m_ReferencePixelsPerUnit = value; }
        }

        /// <summary>Nothing is laid out or drawn, so there is nothing to bring up to date.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;
        private bool m_BlocksRaycasts = true;
        private bool m_IgnoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
        }
    }
}
