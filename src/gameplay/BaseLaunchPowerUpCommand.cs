/*
 * Base for power-up launch commands, where each subclass supplies its own launch animation and
 * explosion reason. Execute counts the use, marks the power-up active and detaches it from its
 * bubble, then waits for the subclass LaunchRoutine before removing the power-up from the engine
 * and the level model. ExplodeAllTheThingsInRange is the shared blast helper that subclasses call
 * from LaunchRoutine, and it relies on Execute having set PowerUpData.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.gameplay
{
    public abstract class BaseLaunchPowerUpCommand : BaseAsyncCommand
    {
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected LevelModel _levelModel;
        [Inject] protected GameplayStateModel _gameplayStateModel;
        [Inject] protected IPowerUpsEngine _powerUpsEngine;
        [Inject] protected IGridNodeEngine _gridNodeEngine;
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplayUISignals _gameplayUISignals;
        [Inject] protected PowerUpsModel _powerUpsModel;

        protected PowerUpData PowerUpData { get; private set; }

        private const float EXPLOSION_RADIUS = 1.75f;

        public IEnumerator Execute(PowerUpData powerUpData)
        {
            // Bombs fired as part of a bomb rush are neither counted as used power-ups nor
            // dispatch a competition resource; every other launch does both, the second only when
            // a Competition timed event is running.
            if (powerUpData.BombPowerUpData == null || !powerUpData.BombPowerUpData.isPartOfBombRush)
            {
                _powerUpsModel.numberOfUsedPowerUps += 1;
                if (_levelModel.gameplayParameters.IsPartOfTimedEventType(TimedEventConstants.Type.Competition))
                {
                    _gameplayUISignals.toUI.collectCompetitionResource.Dispatch(_powerUpsEngine.GetPowerUpPosition(powerUpData));
                }    
            }           
                   
             PowerUpData = powerUpData;
             PowerUpData.state = PowerUpState.Active;
    
             _powerUpsEngine.DetachPowerUpFromBubble(PowerUpData);
    
             // Execute stays suspended until the subclass launch coroutine has fully finished, so
             // cleanup never runs mid-animation.
             yield return _coroutineRunner.StartRoutine(LaunchRoutine());
    
             // The removal steps and the dirty flag are wrapped between Begin and End state-change
             // commands so they are applied as one gameplay state change.
             _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
             _powerUpsEngine.RemovePowerUp(PowerUpData);
             _levelModel.powerUpDataList.Remove(PowerUpData);
             _gameplayStateModel.isDirty = true;
             _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }

        protected abstract IEnumerator LaunchRoutine();
        protected abstract GridNodesExplosionReason GetExplosionReason();

        /// <summary>
        /// The blast is a circle of radius 1.75 centred on the power-up's current position, so the
        /// subclass should call this once the power-up has reached its detonation point.
        /// </summary>
        protected void ExplodeAllTheThingsInRange()
        {
            var powerUpPosition = _powerUpsEngine.GetPowerUpPosition(PowerUpData);
            var area = new CircularAreaVO
            {
                center = powerUpPosition,
                radius = EXPLOSION_RADIUS
            };

            var explodableNodes = _gridNodeEngine.FindGridNodesInArea(area, true);
            _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(
                explodableNodes,
                powerUpPosition,
                GetExplosionReason()
            ));

            // Bouncer engines are optional per level, so each one is used only when present;
            // sliding bouncers receive a fixed force of 50.
            if (_gameplayEngines.breakableBouncersEngine != null)
            {
                _gameplayEngines.breakableBouncersEngine.MeltBouncersInArea(area);
            }

            if (_gameplayEngines.slidingBouncersEngine != null)
            {
                _gameplayEngines.slidingBouncersEngine.AddExplosionForceInArea(area, 50f);
            }
        }
    }
}
