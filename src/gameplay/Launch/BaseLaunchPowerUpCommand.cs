/*
 * Shared flow for launching a power-up: Execute counts the use, marks the power-up active,
 * detaches it from its bubble and waits for the subclass's LaunchRoutine. It then removes the
 * power-up from the engine and from the level's list. Subclasses supply the animation timing in
 * LaunchRoutine and the reason reported for exploded nodes. They may call
 * ExplodeAllTheThingsInRange, which reads PowerUpData, so it only works once Execute has set that.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay.Launch {
	public abstract class BaseLaunchPowerUpCommand: BaseAsyncCommand {
		private const float EXPLOSION_RADIUS = 1.75f;

        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected LevelModel _levelModel;
		[Inject] protected GameplayStateModel _gameplayStateModel;
		[Inject] protected IPowerUpsEngine _powerUpsEngine;
		[Inject] protected IGridNodeEngine _gridNodeEngine;
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected GameplayUISignals _gameplayUISignals;
        [Inject] protected PowerUpsModel _powerUpsModel;

		protected PowerUpData PowerUpData {get; private set;}

		public IEnumerator Execute(PowerUpData powerUpData) {
            _powerUpsModel.numberOfUsedPowerUps++;
            if(_levelModel.gameplayParameters.timedEventType == TimedEventConstants.Type.Competition) {
                _gameplayUISignals.toUI.collectCompetitionResource.Dispatch(_powerUpsEngine.GetPowerUpPosition(powerUpData));
            }

            PowerUpData = powerUpData;
            PowerUpData.state = PowerUpState.Active;
			_powerUpsEngine.DetachPowerUpFromBubble(PowerUpData);

			// Removal waits for the whole launch routine. The removal, the list update and setting
			// isDirty happen inside the begin/end state-change pair.
			yield return _coroutineRunner.StartRoutine(LaunchRoutine());

            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            _powerUpsEngine.RemovePowerUp(PowerUpData);
            _levelModel.powerUpDataList.Remove(PowerUpData);
			_gameplayStateModel.isDirty = true;
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}

		protected abstract IEnumerator LaunchRoutine();
		protected abstract GridNodesExplosionReason GetExplosionReason();

        protected void ExplodeAllTheThingsInRange() {
            var explosionCenter = _powerUpsEngine.GetPowerUpPosition(PowerUpData);
            // The area is a circle of radius 1.75 around the power-up's position at the moment of
            // the call. Bouncer melting is skipped when no breakable bouncers engine is set.
            var explosionArea = new CircularAreaVO { center = explosionCenter, radius = EXPLOSION_RADIUS };
            var gridNodes = _gridNodeEngine.FindGridNodesInArea(explosionArea, true);
            _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(
                new ExplodeGridNodesEffectData(gridNodes, explosionCenter, GetExplosionReason()));
            if(_gameplayEngines.breakableBouncersEngine != null) {
                _gameplayEngines.breakableBouncersEngine.MeltBouncersInArea(explosionArea);
            }
        }
    }
}
