/*
 * Contract for an engine that creates mine-cart waypoints and a cart, moves the cart, and
 * refreshes or destroys waypoints, raising signals with waypoint, grid-node or balloon data.
 */
using System.Collections.Generic;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public interface IMineCartObjectiveEngine : IBaseEngine {
        Signal<MineCartWaypointData> WaypointHitByBubbleSignal { get; }
        Signal<MineCartWaypointData> MineCartArrivedAtWaypointSignal { get; }
        Signal<GridNodeData> MineCartBlockedByGridNodeSignal { get; }
        Signal<LiftingBalloonData> MineCartEnteredLiftingBalloon { get; }
        /// <summary>
        /// The element type is nested in the concrete MineCartObjectiveEngine, so this interface
        /// depends on that class.
        /// </summary>
        void CreateWaypoints(List<MineCartObjectiveEngine.CreateWaypointVO> waypoints);
        void CreateMineCart(MineCartWaypointData waypoint);
        void DestroyWaypoint(MineCartWaypointData waypoint);
        void UpdateWaypointVisuals(MineCartWaypointData waypoint);
        void MoveMineCartToWaypoint(MineCartWaypointData waypoint);
    }
}
