/*
 * Wires the mine-cart objective's signals to gameplay commands. It subscribes on construction and
 * removes the same handlers on deconstruction. A bubble hitting a waypoint asks to move the cart
 * there, and arrival advances the objective. Grid nodes in the cart's way are exploded, balloons
 * it enters are destroyed, and passed waypoints that reach the level bottom are removed.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class MineCartObjectiveController : BaseCommandController
    {
        [Inject]
        public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

        [Inject]
        public IMineCartObjectiveEngine _mineCartObjectiveEngine { private get; set; }

        [Inject]
        public ILevelBottomSensorEngine _levelBottomSensorEngine { private get; set; }

        protected override void OnPostConstruct()
        {
            _mineCartObjectiveEngine.WaypointHitByBubbleSignal.AddListener(HandleWaypointHitByBubble);
            _mineCartObjectiveEngine.MineCartArrivedAtWaypointSignal.AddListener(HandleMineCartArrivedAtWaypoint);
            _mineCartObjectiveEngine.MineCartBlockedByGridNodeSignal.AddListener(HandleMineCartBlockedByGridNode);
            _mineCartObjectiveEngine.MineCartEnteredLiftingBalloon.AddListener(HandleMineCartEnteredLiftingBalloon);
            _levelBottomSensorEngine.MineCartWaypointTriggerSignal.AddListener(HandleWaypointReachedLevelBottom);
        }

        /// <summary>
        /// Each listener added in OnPostConstruct must be removed here with the same method, or the
        /// engines would keep calling a deconstructed controller.
        /// </summary>
        protected override void OnDeconstruct()
        {
            _mineCartObjectiveEngine.WaypointHitByBubbleSignal.RemoveListener(HandleWaypointHitByBubble);
            _mineCartObjectiveEngine.MineCartArrivedAtWaypointSignal.RemoveListener(HandleMineCartArrivedAtWaypoint);
            _mineCartObjectiveEngine.MineCartBlockedByGridNodeSignal.RemoveListener(HandleMineCartBlockedByGridNode);
            _mineCartObjectiveEngine.MineCartEnteredLiftingBalloon.RemoveListener(HandleMineCartEnteredLiftingBalloon);
            _levelBottomSensorEngine.MineCartWaypointTriggerSignal.RemoveListener(HandleWaypointReachedLevelBottom);
        }

        void HandleWaypointHitByBubble(MineCartWaypointData waypoint)
        {
            // The command decides whether the cart moves, and it ignores any waypoint that is not
            // the current Next one.
            GetCommand<TryMovingMineCartToWaypointCommand>().Execute(waypoint);
        }

        void HandleMineCartArrivedAtWaypoint(MineCartWaypointData waypoint)
        {
            GetCommand<ArriveAtWaypointCommand>().Execute(waypoint);
        }

        void HandleMineCartBlockedByGridNode(GridNodeData gridNode)
        {
            // The blocking node is wrapped in a one-item list and exploded with the
            // ObjectiveObstacleCleared reason.
            _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(
                new System.Collections.Generic.List<GridNodeData>() { gridNode },
                GridNodesExplosionReason.ObjectiveObstacleCleared
            ));
        }

        void HandleMineCartEnteredLiftingBalloon(LiftingBalloonData liftingBalloon)
        {
            _gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
        }

        void HandleWaypointReachedLevelBottom(MineCartWaypointData waypoint)
        {
            // Waypoints that are not yet passed are kept when they reach the bottom sensor.
            if (waypoint.state == MineCartWaypointState.Passed)
            {
                _mineCartObjectiveEngine.DestroyWaypoint(waypoint);
            }
        }
    }
}
