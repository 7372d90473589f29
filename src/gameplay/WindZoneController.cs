/*
 * Connects the wind zone engine to the rest of gameplay through signals and commands. Zones
 * reported on screen by the sensor are passed to the engine, and zones the engine destroys have
 * their physics culling data removed by a command. The destroyed-zone listener can only be
 * attached after the engines-loaded signal, because the engine reference may be null before then;
 * OnDeconstruct detaches every listener.
 */
using UnityEngine;
using fenlevio.gameplay.config;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Hex gameplay wind zone controller
    /// </summary>
    public class WindZoneController : BaseCommandController
    {
        #region Dependencies

        [Inject] protected IOnScreenSensorEngine _onScreenSensorEngine;
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplaySignals _gameplaySignals;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        #endregion

        #region BaseCommandController implementation


        protected override void OnPostConstruct()
        {
            _onScreenSensorEngine.WindZoneEnteredScreenSignal.AddListener(HandleWindZoneEnteredScreen);
            _gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
        }

        protected override void OnDeconstruct()
        {
            _onScreenSensorEngine.WindZoneEnteredScreenSignal.RemoveListener(HandleWindZoneEnteredScreen);
            _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
            // The engine may be null, and if so the destroyed listener was never added.
            if (_gameplayEngines.windZoneEngine != null)
            {
                _gameplayEngines.windZoneEngine.OnWindZoneDestroyedSignal.RemoveListener(HandleWindZoneDestroyed);
            }
        }

        #endregion

        #region Private methods

        private void HandleWindZoneEnteredScreen(WindZoneData windZoneData)
        {
            _gameplayEngines.windZoneEngine.OnWindZoneEnteredScreen(windZoneData);
        }

        private void HandleWindZoneDestroyed(WindZoneData windZoneData)
        {
            // Runs after the engine dispatches destruction, which happens before the zone's drop
            // animation starts.
            _gameplayNoAllocCommands.RemovePhysicsCullingDataCommand.Execute(windZoneData);
        }
        
        private void HandleGameplayEnginesLoaded()
        {
            if (_gameplayEngines.windZoneEngine != null)
            {
                // No destruction events are handled before this signal fires, since this is the
                // only place the listener is added.
                _gameplayEngines.windZoneEngine.OnWindZoneDestroyedSignal.AddListener(HandleWindZoneDestroyed);
            }
        }

        #endregion
    }

}
