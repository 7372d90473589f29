/*
 * Builds the mine-cart objective from a level config. It creates one data record per configured
 * waypoint and stores them in the model sorted by editor index. It then has the engine spawn the
 * waypoint objects and the cart.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildMineCartObjectiveCommand : BaseCommand
    {
        [Inject]
        public MineCartObjectiveModel _mineCartObjectiveModel { private get; set; }

        [Inject]
        public IMineCartObjectiveEngine _mineCartObjectiveEngine { private get; set; }

        public void Execute(LevelConfig levelConfig)
        {
            var createWaypointsVO = new System.Collections.Generic.List<MineCartObjectiveEngine.CreateWaypointVO>();
            MineCartWaypointData firstWaypoint = null;

            foreach (var waypoint in levelConfig.mineCartWaypoints)
            {
                var waypointData = new MineCartWaypointData()
                {
                    editorIndex = waypoint.index,
                    state = MineCartWaypointState.NotPassed
                };
                createWaypointsVO.Add(new MineCartObjectiveEngine.CreateWaypointVO() { 
                    config = waypoint,
                    data = waypointData
                });

                _mineCartObjectiveModel.waypoints.Add(waypointData);
            }

            if(_mineCartObjectiveModel.waypoints.Count > 0)
            {
                // Config order may differ from editor order, and sorting makes the model index
                // follow the cart's path.
                _mineCartObjectiveModel.waypoints.Sort((w1, w2) => w1.editorIndex.CompareTo(w2.editorIndex));
                // The cart starts on the first waypoint, so it counts as passed, and the second
                // becomes the target that nextWaypointIndex 1 points at. With one waypoint, index
                // 1 is past the end and nothing is marked Next.
                _mineCartObjectiveModel.waypoints[0].state = MineCartWaypointState.Passed;
                if (_mineCartObjectiveModel.waypoints.Count > 1)
                {
                    _mineCartObjectiveModel.waypoints[1].state = MineCartWaypointState.Next;
                }
                _mineCartObjectiveModel.nextWaypointIndex = 1;
                firstWaypoint = _mineCartObjectiveModel.waypoints[0];
            }

            // The objects are created after the states are set, and the VO list shares data
            // instances with the model, so the initial colours show Passed and Next.
            _mineCartObjectiveEngine.CreateWaypoints(createWaypointsVO);
            // For a level with no waypoints firstWaypoint stays null, and no cart is spawned.
            _mineCartObjectiveEngine.CreateMineCart(firstWaypoint);
        }
    }
}
