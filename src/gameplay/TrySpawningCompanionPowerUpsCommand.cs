/*
 * Turns pending companion charges into real power-ups, but only while the level is not scrolling.
 * Spawning continues until the pending count reaches zero or an attempt fails. A failed attempt
 * keeps its count so a later call can retry it.
 */
using System.Diagnostics;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class TrySpawningCompanionPowerUpsCommand : BaseNoAllocCommand
    {
        [Inject]
        protected CompanionModel _companionModel;

        [Inject]
        protected ILevelScrollEngine _levelScrollEngine;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected foundation.CommandFactory _commandFactory;

        [Inject]
        protected GameplayUISignals _gameplayUISignals;

        [Inject]
        protected FeatureFlags _featureFlags;

        public void Execute()
        {
            if (_levelScrollEngine.IsMoving())
            {
                return;
            }
            while (_companionModel.unspawnedPowerUpsCount > 0)
            {
                bool success = _gameplayNoAllocCommands.SpawnPowerUpOfTypeCommand.Execute(_companionModel.powerUpType, true);
                if (success)
                {
                    --_companionModel.unspawnedPowerUpsCount;
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.POWERUP_SPAWNING, true);
                    // After each spawn the gauge shows the carried-over fraction, replacing the
                    // full gauge shown while a spawn was pending.
                    _gameplayUISignals.toUI.setCompanionGaugeProgress.Dispatch(_companionModel.collected / _companionModel.neededForSpawn);
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Adds one pending spawn and tries to spawn it. Calls are kept only in builds that define
        /// SPIRIT_BUBBLES_CI.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_Execute()
        {
            ++ _companionModel.unspawnedPowerUpsCount;
            Execute();
        }
    }
}
