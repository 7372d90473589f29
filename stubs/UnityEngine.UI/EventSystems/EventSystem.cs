// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the current event system, the selection, and the host's clicks on UI objects.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        public int pixelDragThreshold = 10;

        public static EventSystem current
        {
            get { return m_EventSystems.Count > 0 ? m_EventSystems[0] : null; }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index > 0)
                {
                    m_EventSystems.RemoveAt(index);
                    m_EventSystems.Insert(0, value);
                }
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard || selected == m_CurrentSelected) return;
            m_SelectionGuard = true;
            m_CurrentSelected = selected;
            m_SelectionGuard = false;
        }

        /// <summary>
        /// A left click from the host on a UI object: pointer down on the nearest ancestor that handles it,
        /// pointer up on that object, then pointer click on the nearest click handler when it is the
        /// pressed object (or nothing handled the press), as Unity's input module does. Returns whether
        /// a click handler ran. An inactive target, or one under a CanvasGroup that blocks no raycasts,
        /// gets nothing.
        /// </summary>
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy || !ReceivesRaycasts(target)) return false;

            var eventSystem = current;
            var position = (Vector2)target.transform.position;
            var raycast = new RaycastResult { gameObject = target, screenPosition = position, worldPosition = target.transform.position };
            var eventData = new PointerEventData(eventSystem)
            {
                pointerId = -1,
                button = PointerEventData.InputButton.Left,
                position = position,
                pressPosition = position,
                delta = Vector2.zero,
                pointerCurrentRaycast = raycast,
                pointerPressRaycast = raycast,
                eligibleForClick = true,
                clickCount = 1,
                clickTime = Time.unscaledTime
            };

            eventData.pointerEnter = ExecuteEvents.ExecuteHierarchy(target, eventData, ExecuteEvents.pointerEnterHandler);

            var pressed = ExecuteEvents.ExecuteHierarchy(target, eventData, ExecuteEvents.pointerDownHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (pressed == null) pressed = clickHandler;
            eventData.pointerPress = pressed;
            eventData.rawPointerPress = target;

            if (pressed != null)
            {
                ExecuteEvents.Execute(pressed, eventData, ExecuteEvents.pointerUpHandler);
            }

            bool clicked = false;
            if (clickHandler != null && pressed == clickHandler)
            {
                clicked = ExecuteEvents.Execute(clickHandler, eventData, ExecuteEvents.pointerClickHandler);
            }

            eventData.eligibleForClick = false;
            eventData.pointerPress = null;
            eventData.rawPointerPress = null;
            if (eventData.pointerEnter != null)
            {
                ExecuteEvents.ExecuteHierarchy(eventData.pointerEnter, eventData, ExecuteEvents.pointerExitHandler);
                eventData.pointerEnter = null;
            }
            return clicked;
        }

        // The raycast a click needs passes unless an enclosing CanvasGroup blocks raycasts.
        private static bool ReceivesRaycasts(GameObject target)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!group.blocksRaycasts) return false;
                    if (group.ignoreParentGroups) stop = true;
                }
                if (stop) break;
            }
            return true;
        }
    }
}
