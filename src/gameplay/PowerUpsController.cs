/*
 * Connects power-up engine events to gameplay commands and times out active power-ups. After
 * construction it subscribes to the power-up engine, its arrow sub-engine and the per-frame update
 * signal, and deconstruction removes the same handlers. Arrow hits on grid nodes, lifting balloons
 * and breakable bouncers each become a matching command or engine call. Each frame it counts down
 * every active power-up's timer and hands all power-ups that have run out to one expire command,
 * wrapped in a state-change begin/end pair.
 */
using System.Collections.Generic;

using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class PowerUpsController : BaseCommandController
    {
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected IPowerUpsEngine _powerUpsEngine;
        [Inject] protected IUpdateEngine _updateEngine;
        [Inject] protected IBubblesEngine _bubblesEngine;
        [Inject] protected GameplayStateModel _gameplayStateModel;
        [Inject] protected GameplayEngines _gameplayEngines;

        /// <summary>
        /// Reused every frame so expiry checks create no new list; it is cleared at the start of
        /// each update.
        /// </summary>
        private readonly List<PowerUpData> _expiredPowerUps = new List<PowerUpData>();

        protected override void OnPostConstruct()
        {
            _powerUpsEngine.PowerUpEnteredLiftingBalloonSignal.AddListener(HandlePowerUpEnteredLiftingBalloon);
            _powerUpsEngine.PowerUpSpawnedOnBubble.AddListener(HandlePowerUpSpawnedOnBubble);
            _powerUpsEngine.ArrowSubEngine.ArrowTouchedGridNode.AddListener(HandleArrowTouchedGridNode);
            _powerUpsEngine.ArrowSubEngine.ArrowTouchedLiftingBalloon.AddListener(HandleArrowTouchedLiftingBalloon);
            _powerUpsEngine.ArrowSubEngine.ArrowTouchedBreakableBouncer.AddListener(HandleArrowTouchedBreakableBouncer);
            _updateEngine.UpdateSignal.AddListener(HandleUpdate);
        }

        /// <summary>
        /// Removes exactly the handlers added in OnPostConstruct, so the engines hold no references
        /// to a deconstructed controller.
        /// </summary>
        protected override void OnDeconstruct()
        {
            _powerUpsEngine.PowerUpEnteredLiftingBalloonSignal.RemoveListener(HandlePowerUpEnteredLiftingBalloon);
            _powerUpsEngine.PowerUpSpawnedOnBubble.RemoveListener(HandlePowerUpSpawnedOnBubble);
            _powerUpsEngine.ArrowSubEngine.ArrowTouchedGridNode.RemoveListener(HandleArrowTouchedGridNode);
            _powerUpsEngine.ArrowSubEngine.ArrowTouchedLiftingBalloon.RemoveListener(HandleArrowTouchedLiftingBalloon);
            _powerUpsEngine.ArrowSubEngine.ArrowTouchedBreakableBouncer.RemoveListener(HandleArrowTouchedBreakableBouncer);
            _updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
        }

        private void HandlePowerUpEnteredLiftingBalloon(LiftingBalloonData liftingBalloon)
        {
            _gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
        }

        /// <summary>
        /// Converts the bubble to a world position so the spawn explosion plays where the power-up
        /// appeared.
        /// </summary>
        private void HandlePowerUpSpawnedOnBubble(BubbleData bubbleData)
        {
            _powerUpsEngine.StartPowerUpSpawnExplosion(_bubblesEngine.GetBubblePosition(bubbleData));
        }

        private void HandleArrowTouchedGridNode(GridNodeData gridNodeData)
        {
            // Hits on grid nodes that are off screen are ignored and nothing explodes.
            if (gridNodeData.isOnScreen)
            {
                // The explode command takes a list, so the single touched node is wrapped in a new
                // one-element list tagged with the arrow reason.
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(
                    new ExplodeGridNodesEffectData(new List<GridNodeData>() { gridNodeData }, GridNodesExplosionReason.ArrowPowerUp));
            }
        }

        private void HandleArrowTouchedLiftingBalloon(LiftingBalloonData liftingBalloonData)
        {
            _gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloonData);
        }

        private void HandleArrowTouchedBreakableBouncer(BreakableBouncerData breakableBouncerData)
        {
            _gameplayEngines.breakableBouncersEngine.ExplodeBouncer(breakableBouncerData);
        }

        private void HandleUpdate(float dt)
        {
            _expiredPowerUps.Clear();
            for (int i = 0; i < _gameplayStateModel.activePowerUps.Count; ++i)
            {
                PowerUpData powerUpData = _gameplayStateModel.activePowerUps[i];
                // The timer is lowered on the shared PowerUpData itself, so the countdown carries
                // over between frames.
                powerUpData.expirationTimer -= dt;
                // Zero counts as expired: a timer of 0.1 with dt 0.16 drops to -0.06 and the
                // power-up is collected this frame.
                if (powerUpData.expirationTimer <= 0)
                {
                    _expiredPowerUps.Add(powerUpData);
                }
            }

            // All power-ups that expired in the same frame go through one begin/expire/end
            // sequence rather than one sequence each.
            if (_expiredPowerUps.Count > 0)
            {
                _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
                _gameplayNoAllocCommands.ExpirePowerUpsCommand.Execute(_expiredPowerUps);
                _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
            }
        }
    }
}
