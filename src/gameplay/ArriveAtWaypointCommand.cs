/*
 * Handles the cart reaching a waypoint by adding one to the mine-cart objective progress and then
 * marking that waypoint Passed and redrawing it.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class ArriveAtWaypointCommand : BaseCommand
    {
        [Inject]
        public IMineCartObjectiveEngine _mineCartObjectiveEngine { private get; set; }

        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        public void Execute(MineCartWaypointData waypoint)
        {
            UpdateObjective();
            UpdateWaypoint(waypoint);
        }

        void UpdateObjective()
        {
            _gameplayNoAllocCommands.UpdateObjectiveCommand.Execute(ObjectiveType.MineCart, delta: 1);
        }

        void UpdateWaypoint(MineCartWaypointData waypoint)
        {
            // Passed waypoints are drawn faded, and later destroyed when they reach the level
            // bottom.
            waypoint.state = MineCartWaypointState.Passed;
            _mineCartObjectiveEngine.UpdateWaypointVisuals(waypoint);
        }
    }
}
