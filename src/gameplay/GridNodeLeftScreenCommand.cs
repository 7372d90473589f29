/*
 * Marks a grid node as off screen and flags gameplay state dirty between the begin and end
 * state-change commands, leaving its groups' visibility unchanged.
 */
namespace fenlevio.gameplay {
    public class GridNodeLeftScreenCommand : BaseNoAllocCommand {
        [Inject] protected GameplayStateModel _gameplayStateModel;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute(GridNodeData gridNode) {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

            gridNode.isOnScreen = false;
            _gameplayStateModel.isDirty = true;

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }
    }
}
