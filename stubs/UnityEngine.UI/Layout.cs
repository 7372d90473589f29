// Stand-in for the UnityEngine.UI layout components (Unity UI): layout settings as data; no layout is computed, so rebuilds do nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float preferredWidth { get; }
        float preferredHeight { get; }
        int layoutPriority { get; }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_PreferredWidth = -1;
        [SerializeField] private float m_PreferredHeight = -1;
        [SerializeField] private int m_LayoutPriority = 1;

        public virtual bool ignoreLayout
        {
            get { return m_IgnoreLayout; }
            set { m_IgnoreLayout = value; }
        }

        public virtual float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }

        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }

        public virtual int layoutPriority
        {
            get { return m_LayoutPriority; }
            set { m_LayoutPriority = value; }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public bool childForceExpandWidth
        {
            get { return m_ChildForceExpandWidth; }
            set { m_ChildForceExpandWidth = value; }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>No layout is computed here, so an immediate rebuild changes nothing.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }

        /// <summary>No layout is computed here, so a marked rebuild changes nothing.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }

    public static class LayoutUtility
    {
        /// <summary>
        /// The preferred width the rect's layout elements give, as Unity picks it: among enabled
        /// elements, the highest layoutPriority wins and, at equal priority, the largest value;
        /// negative values mean "not set". No element gives 0.
        /// </summary>
        public static float GetPreferredWidth(RectTransform rect)
        {
            // Only preferred widths are read; Unity returns the larger of this and the rect's
            // minimum width, which these layout elements do not carry.
            return GetLayoutProperty(rect, e => e.preferredWidth);
        }

        private static float GetLayoutProperty(RectTransform rect, System.Func<ILayoutElement, float> property)
        {
            if (rect == null) return 0f;
            float result = 0f;
            int maxPriority = int.MinValue;
            foreach (var component in rect.GetComponents<Component>())
            {
                var element = component as ILayoutElement;
                if (element == null) continue;
                var behaviour = component as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled) continue;
                var layoutElement = component as LayoutElement;
                if (layoutElement != null && layoutElement.ignoreLayout) continue;
                float value = property(element);
                if (value < 0f) continue;
                int priority = element.layoutPriority;
                if (priority > maxPriority)
                {
                    maxPriority = priority;
                    result = value;
                }
                else if (priority == maxPriority && value > result)
                {
                    result = value;
                }
            }
            return result;
        }
    }
}
