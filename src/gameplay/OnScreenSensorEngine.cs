/*
 * Turns 2D trigger enter and exit events from a collider reporter into typed signals for objects
 * coming into or leaving the sensor's trigger area. Listeners are attached in OnEnable and removed
 * in OnDisable, so the signals fire only while the component is enabled. On enter, the collider's
 * tag selects one of four branches (grid-connectable, wind zone, breakable bouncer, geyser), and
 * each reads the data from its matching behaviour and dispatches it if it is not null. Only grid
 * nodes get a leave signal, and an exiting object that is inactive in the hierarchy is skipped.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class OnScreenSensorEngine : BaseEngine, IOnScreenSensorEngine
    {
        public ColliderEventsReporter colliderEventsReporter;

        /// <summary>
        /// The signals are created here, so they already exist when OnEnable runs and when any
        /// outside code subscribes to them.
        /// </summary>
        public OnScreenSensorEngine()
        {
            this.GridNodeEnteredScreenSignal = new Signal<GridNodeData>();
            this.GridNodeLeftScreenSignal = new Signal<GridNodeData>();
            this.WindZoneEnteredScreenSignal = new Signal<WindZoneData>();
            this.BreakableBouncerEnteredScreenSignal = new Signal<BreakableBouncerData>();
            this.GeyserEnteredScreenSignal = new Signal<GeyserData>();
        }

        protected void OnEnable()
        {
            // colliderEventsReporter must be assigned before the component is enabled, or this
            // line throws a NullReferenceException.
            this.colliderEventsReporter.triggerEnterSignal.AddListener(this.HandleTriggerEnter);
            this.colliderEventsReporter.triggerExitSignal.AddListener(this.HandleTriggerExit);
        }

        protected void OnDisable()
        {
            // The same method-group handlers are removed here, so nothing is dispatched while the
            // component is disabled and re-enabling does not add a second subscription.
            this.colliderEventsReporter.triggerEnterSignal.RemoveListener(this.HandleTriggerEnter);
            this.colliderEventsReporter.triggerExitSignal.RemoveListener(this.HandleTriggerExit);
        }

        public Signal<GridNodeData> GridNodeEnteredScreenSignal { get; private set; }
        public Signal<GridNodeData> GridNodeLeftScreenSignal { get; private set; }
        public Signal<WindZoneData> WindZoneEnteredScreenSignal { get; private set; }
        public Signal<BreakableBouncerData> BreakableBouncerEnteredScreenSignal { get; private set; }
        public Signal<GeyserData> GeyserEnteredScreenSignal { get; private set; }

        void HandleTriggerEnter(Collider2D otherCollider)
        {
            // The first matching branch wins, so an object that is grid-connectable and also
            // carries one of the later tags dispatches only the grid node signal.
            if (TagsHelper.IsConnectableToGrid(otherCollider.gameObject))
            {
                // A node entered the screen
                var gridNodeData = otherCollider.GetComponent<GridNodeBehaviour>().data;
                // A behaviour whose data has not been assigned is skipped without dispatching.
                if (gridNodeData != null)
                {
                    this.GridNodeEnteredScreenSignal.Dispatch(gridNodeData);
                }
            }
            else if (otherCollider.CompareTag(Tags.WIND_ZONE))
            {
                // A wind zone entered the screen
                var windZoneData = otherCollider.GetComponent<WindZoneBehaviour>().data;
                if (windZoneData != null)
                {
                    this.WindZoneEnteredScreenSignal.Dispatch(windZoneData);
                }
            }
            else if (otherCollider.CompareTag(Tags.BREAKABLE_BOUNCER))
            {
                // A breakable bouncer entered the screen
                var breakableBouncerData = otherCollider.GetComponent<BreakableBouncerBehaviour>().data;
                if (breakableBouncerData != null)
                {
                    this.BreakableBouncerEnteredScreenSignal.Dispatch(breakableBouncerData);
                }
            }
            else if (otherCollider.CompareTag(Tags.GEYSER))
            {
                // A geyser entered the screen
                var geyserData = otherCollider.GetComponent<GeyserBehaviour>().data;
                if (geyserData != null)
                {
                    this.GeyserEnteredScreenSignal.Dispatch(geyserData);
                }
            }
        }

        void HandleTriggerExit(Collider2D otherCollider)
        {
            GameObject go = otherCollider.gameObject;
            // An object that is already inactive in the hierarchy when it exits produces no leave
            // signal.
            if (!go.activeInHierarchy)
            {
                return;
            }

            // Only grid-connectable objects report leaving, and exits of wind zones, bouncers and
            // geysers are ignored.
            if (TagsHelper.IsConnectableToGrid(go))
            {
                // Node left the screen
                var gridNodeData = otherCollider.GetComponent<GridNodeBehaviour>().data;
                if (gridNodeData != null)
                {
                    this.GridNodeLeftScreenSignal.Dispatch(gridNodeData);
                }
            }
        }
    }
}
