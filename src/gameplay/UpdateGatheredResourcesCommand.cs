/*
 * Recomputes gathered resources with the default arguments, so a level that suppresses payout
 * sends an empty collection, and dispatches the result to the UI.
 */
namespace fenlevio.gameplay
{
    public class UpdateGatheredResourcesCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplayUISignals _gameplayUISignals;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        
        public void Execute()
        {
            ResourceCollection resourceCollection = _gameplayNoAllocCommands.CalculateGatheredResourcesCommand.Execute();
            _gameplayUISignals.toUI.updateGatheredResources.Dispatch(resourceCollection);
        }
    }
}
