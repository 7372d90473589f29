/*
 * Moves the cart to a bubble-hit waypoint only when that waypoint is the current Next target. The
 * target becomes NextActivated and the cart is sent there. Then the model's index advances and the
 * following waypoint is marked Next, so the path unlocks one waypoint at a time.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TryMovingMineCartToWaypointCommand : BaseCommand
    {
        [Inject]
        public MineCartObjectiveModel _mineCartObjectiveModel { private get; set; }

        [Inject]
        public IMineCartObjectiveEngine _mineCartObjectiveEngine { private get; set; }

        public void Execute(MineCartWaypointData waypoint)
        {
            var didMoveToWaypoint = TryMovingToWaypoint(waypoint);
            if (didMoveToWaypoint)
            {
                FindNextWaypoint();
            }
        }

        bool TryMovingToWaypoint(MineCartWaypointData waypoint)
        {
            var didMoveToWaypoint = false;
            if (waypoint.state == MineCartWaypointState.Next)
            {
                UpdateWaypointStateAndVisuals(waypoint, MineCartWaypointState.NextActivated);
                _mineCartObjectiveEngine.MoveMineCartToWaypoint(waypoint);
                didMoveToWaypoint = true;
            }

            return didMoveToWaypoint;
        }

        void FindNextWaypoint()
        {
            // With 4 waypoints and nextWaypointIndex 3, the check 3 < 3 fails, so nothing after
            // the last waypoint is marked Next.
            var isNotTheLastWaypoint = _mineCartObjectiveModel.nextWaypointIndex < _mineCartObjectiveModel.waypoints.Count - 1;
            if (isNotTheLastWaypoint)
            {
                _mineCartObjectiveModel.nextWaypointIndex++;
                var nextWaypoint = _mineCartObjectiveModel.waypoints[_mineCartObjectiveModel.nextWaypointIndex];
                UpdateWaypointStateAndVisuals(nextWaypoint, MineCartWaypointState.Next);
            }
        }

        void UpdateWaypointStateAndVisuals(MineCartWaypointData waypoint, MineCartWaypointState newState)
        {
            waypoint.state = newState;
            _mineCartObjectiveEngine.UpdateWaypointVisuals(waypoint);
        }
    }
}
