/*
 * Triggers every power-up found on a set of grid nodes, wrapping the whole batch in one begin/end
 * gameplay-state-change pair. For each node whose bubble carries a power-up, it picks a launch
 * command by power-up type from the command factory. It then clears the power-up from the bubble
 * and starts the command's Execute as a coroutine, passing the detached power-up data.
 * Jumping-bomb data receives the force direction before launch, and each activation marks the
 * gameplay state model dirty.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay {
    public class ActivatePowerUpsCommand : BaseNoAllocCommand {
        [Inject] protected ICoroutineRunner _coroutineRunner;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplayStateModel _gameplayStateModel;

        public void Execute(IEnumerable<GridNodeData> affectedNodes, Vector2 forceDirection) {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            foreach (var node in affectedNodes) {
                // Nodes without a bubble or without a power-up are skipped, so a node listed twice
                // is only launched once because its powerUp is nulled below.
                if (node.BubbleData == null || node.BubbleData.powerUp == null) continue;
                ActivatePowerUp(node.BubbleData, forceDirection);
            }
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        private void ActivatePowerUp(BubbleData bubble, Vector2 forceDirection) {
            var powerUpData = bubble.powerUp;
            BaseLaunchPowerUpCommand command = null;
            if (powerUpData.JumpingBombPowerUpData != null) {
                // This is set before the type switch, so it applies whenever jumping-bomb data
                // exists, whatever the type.
                powerUpData.JumpingBombPowerUpData.initialJumpForceDirection = forceDirection;
            }
            switch (powerUpData.type) {
                case PowerUpType.Bomb:
                    command = _commandFactory.Get<LaunchBombPowerUpCommand>();
                    break;
                case PowerUpType.Firecracker:
                    command = _commandFactory.Get<LaunchFirecrackerPowerUpCommand>();
                    break;
                case PowerUpType.JumpingBomb:
                    command = _commandFactory.Get<LaunchJumpingBombPowerUpCommand>();
                    break;
                case PowerUpType.FireBomb:
                    command = _commandFactory.Get<LaunchFireBombPowerUpCommand>();
                    break;
                case PowerUpType.ColorSplash:
                    command = _commandFactory.Get<LaunchColorSplashPowerUpCommand>();
                    break;
                case PowerUpType.Arrow:
                    command = _commandFactory.Get<LaunchArrowPowerUpCommand>();
                    break;
                case PowerUpType.None:
                default:
                    // None or unknown types only log an error and leave command null, but the
                    // power-up is still removed and the state is still marked dirty.
                    SBDebug.LogError("Unsupported power up type", powerUpData.type.ToString());
                break;
            }
            // The power-up is cleared before the coroutine starts, and since powerUpData is held
            // locally, the launch still receives it.
            bubble.powerUp = null;

            if (command != null) {
                _coroutineRunner.StartRoutine(command.Execute(powerUpData));
            }

            _gameplayStateModel.isDirty = true;
        }
    }
}
