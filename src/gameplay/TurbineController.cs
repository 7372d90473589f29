/*
 * Routes turbine contact events to their gameplay effects. After construction it waits for the
 * engines-loaded signal, then subscribes to the turbine engine's grid-node and breakable-bouncer
 * signals. Grid nodes are hit with fire through the no-alloc command, and bouncers are melted by
 * the breakable bouncers engine. Deconstruction removes these listeners again.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TurbineController : BaseCommandController
    {
        [Inject]
        protected GameplaySignals _gameplaySignals;
        [Inject] 
        protected GameplayEngines _gameplayEngines;
        [Inject] 
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        protected override void OnPostConstruct()
        {
            // The turbine engine is only inspected once the engines-loaded signal fires, not at
            // construction time.
            _gameplaySignals.gameplayEnginesLoadedSignal.AddListener(HandleGameplayEnginesLoaded);
        }

        private void HandleGameplayEnginesLoaded()
        {
            // When there is no turbine engine, no turbine listeners are added, and the matching
            // null check in OnDeconstruct skips their removal.
            if (_gameplayEngines.turbineEngine != null)
            {
                _gameplayEngines.turbineEngine.GridNodePassedTurbineSignal.AddListener(HandleGridNodePassedTurbine);
                _gameplayEngines.turbineEngine.BreakableBouncerPassedTurbineSignal.AddListener(HandleBreakableBouncerPassedTurbine);
            }
        }

        protected override void OnDeconstruct()
        {
            if (_gameplayEngines.turbineEngine != null)
            {
                _gameplayEngines.turbineEngine.GridNodePassedTurbineSignal.RemoveListener(HandleGridNodePassedTurbine);
                _gameplayEngines.turbineEngine.BreakableBouncerPassedTurbineSignal.RemoveListener(HandleBreakableBouncerPassedTurbine);
            }
            _gameplaySignals.gameplayEnginesLoadedSignal.RemoveListener(HandleGameplayEnginesLoaded);
        }

        private void HandleGridNodePassedTurbine(GridNodeData data)
        {
            // TurbineFire is passed as the explosion reason, so the fire hit is attributed to the
            // turbine.
            _gameplayNoAllocCommands.FireHitsGridNodeCommand.Execute(data, GridNodesExplosionReason.TurbineFire);
        }

        private void HandleBreakableBouncerPassedTurbine(BreakableBouncerData data)
        {
            _gameplayEngines.breakableBouncersEngine.MeltBouncer(data);
        }
    }
}
