/*
 * Turns 2D trigger contacts with a turbine's flame collider into signals or calls on the owning
 * turbine. On entry, each tag test runs independently, so a single collider can match more than
 * one branch. Flame-destroyable grid nodes and breakable bouncers dispatch their data. Objective
 * balloons pass their rigidbody to the turbine. Flammables dispatch together with the turbine's
 * data. On exit, only balloons are reported.
 */
using DG.Tweening;
using UnityEngine;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    public class TurbineFlameTrigger : MonoBehaviour
    {
        public TurbineBehaviour turbine;

        public readonly Signal<GridNodeData> gridNodePassedTurbineSignal = new Signal<GridNodeData>();
        public readonly Signal<BreakableBouncerData> breakableBouncerPassedTurbineSignal = new Signal<BreakableBouncerData>();
        public readonly Signal<FireObjectiveFlammableData, TurbineData> flammablePassedTurbineSignal = new Signal<FireObjectiveFlammableData, TurbineData>();

        public void OnTriggerEnter2D(Collider2D collision)
        {
            // Contacts are ignored whenever either this object or the other object is inactive in
            // the hierarchy.
            if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy) return;

            var collisionGameObject = collision.gameObject;

            if (TagsHelper.IsDestroyedByTurbineFlame(collisionGameObject))
            {
                var gridNodeBehaviour = collision.GetComponent<GridNodeBehaviour>();
                // A behaviour whose data is null dispatches nothing.
                if (gridNodeBehaviour.data != null)
                {
                    gridNodePassedTurbineSignal.Dispatch(gridNodeBehaviour.data);
                }
            }

            if (collision.CompareTag(Tags.BREAKABLE_BOUNCER))
            {
                var breakableBouncerBehaviour = collision.GetComponent<BreakableBouncerBehaviour>();
                // Unity's bool conversion rejects a missing or destroyed component before its data
                // is read.
                if (breakableBouncerBehaviour && breakableBouncerBehaviour.data != null)
                {
                    breakableBouncerPassedTurbineSignal.Dispatch(breakableBouncerBehaviour.data);
                }
            }

            if (collision.CompareTag(Tags.OBJECTIVE_BALLOON))
            {
                // The balloon's attached rigidbody, not its collider, is handed to the turbine.
                turbine.OnObjectiveBalloonEnteredFlame(collision.attachedRigidbody);
            }

            if (collision.CompareTag(Tags.FLAMMABLE))
            {
                var flammableBehaviour = collision.GetComponent<FireObjectiveFlammableBehaviour>();

                if (flammableBehaviour)
                {
                    var flammableData = flammableBehaviour.data;
                    var turbineData = turbine.data;

                    // Both sides must have data; a turbine without data suppresses the flammable
                    // signal.
                    if (flammableData != null && turbineData != null)
                    {
                        flammablePassedTurbineSignal.Dispatch(flammableData, turbineData);
                    }
                }
            }
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy) return;

            // The exit call pairs with OnObjectiveBalloonEnteredFlame above and is subject to the
            // same active-object check.
            if (collision.CompareTag(Tags.OBJECTIVE_BALLOON))
            {
                turbine.OnObjectiveBalloonExitedFlame();
            }
        }
    }
}
