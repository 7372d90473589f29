/*
 * Spawns and updates the scene objects of the mine-cart objective and exposes the signals its
 * behaviours raise. CreateWaypoints must run before CreateMineCart, since the cart is placed on
 * the first waypoint's object, found through its data. Each data record is linked to its
 * behaviour, so later calls that carry only data can find the object to recolour, move to or
 * destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using Alsanor.Signals;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class MineCartObjectiveEngine : BaseEngine, IMineCartObjectiveEngine
    {
        public GameObject waypointPrefab;
        public GameObject mineCartPrefab;

        public Signal<MineCartWaypointData> WaypointHitByBubbleSignal { get; private set; }
        public Signal<MineCartWaypointData> MineCartArrivedAtWaypointSignal { get; private set; }
        public Signal<GridNodeData> MineCartBlockedByGridNodeSignal { get; private set; }
        public Signal<LiftingBalloonData> MineCartEnteredLiftingBalloon { get; private set; }

        MineCartBehaviour _mineCart;

        public MineCartObjectiveEngine()
        {
            WaypointHitByBubbleSignal = new Signal<MineCartWaypointData>();
            MineCartArrivedAtWaypointSignal = new Signal<MineCartWaypointData>();
            MineCartBlockedByGridNodeSignal = new Signal<GridNodeData>();
            MineCartEnteredLiftingBalloon = new Signal<LiftingBalloonData>();
        }

        /// <summary>
        /// Pairs a waypoint's placement config with the data record that tracks its state.
        /// </summary>
        public struct CreateWaypointVO
        {
            public MineCartWaypointConfig config;
            public MineCartWaypointData data;
        }
        public void CreateWaypoints(List<CreateWaypointVO> waypoints)
        {
            foreach (var waypoint in waypoints)
            {
                var capsuleObject = GameObject.Instantiate(waypointPrefab);
                capsuleObject.transform.SetParent(transform);
                // Each waypoint object is parented under the engine and then positioned from its
                // config transform.
                waypoint.config.transform.ApplyTo(capsuleObject.transform);

                var delphyCapsule = capsuleObject.GetComponent<MineCartWaypointBehaviour>();
                delphyCapsule.engine = this;
                delphyCapsule.UpdateVisuals(waypoint.data.state);
                // This link lets GetBehaviourFromData and DetachDataBehaviour find the object
                // later from its data alone.
                AttachBehaviourToData(waypoint.data, delphyCapsule);
            }
        }

        public void CreateMineCart(MineCartWaypointData waypoint)
        {
            // A null waypoint, as given for a level without waypoints, leaves _mineCart unset.
            if (waypoint == null) return;

            var firstWaypoint = GetBehaviourFromData<MineCartWaypointBehaviour>(waypoint);
            var mineCartObject = GameObject.Instantiate(mineCartPrefab);
            mineCartObject.transform.SetParent(transform);
            mineCartObject.transform.position = firstWaypoint.transform.position;

            _mineCart = mineCartObject.GetComponent<MineCartBehaviour>();
            _mineCart.engine = this;
        }

        public void DestroyWaypoint(MineCartWaypointData waypoint)
        {
            // Unlinks the data from its behaviour and destroys that behaviour's game object.
            DetachDataBehaviour<MineCartWaypointData, MineCartWaypointBehaviour>(waypoint)
                .DestroyGameObject();
        }

        public void UpdateWaypointVisuals(MineCartWaypointData waypoint)
        {
            var behaviour = GetBehaviourFromData<MineCartWaypointBehaviour>(waypoint);
            behaviour.UpdateVisuals(waypoint.state);
        }

        public void MoveMineCartToWaypoint(MineCartWaypointData waypoint)
        {
            var behaviour = GetBehaviourFromData<MineCartWaypointBehaviour>(waypoint);
            // The cart queues the move, so calls made while it travels run after the current leg.
            _mineCart.MoveToWaypoint(behaviour);
        }
    }
}
