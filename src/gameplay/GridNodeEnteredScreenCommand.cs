/*
 * Marks a grid node as on screen and every group block that contains it as visible. This happens
 * inside a begin/end state-change pair that also flags gameplay state as dirty.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay {
    public class GridNodeEnteredScreenCommand : BaseNoAllocCommand {
        [Inject] protected GameplayStateModel _gameplayStateModel;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute(GridNodeData gridNode) {

            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();

            gridNode.isOnScreen = true;
            List<GridGroupBlock> groupsThisIsIn = gridNode.groupsThisIsIn;
            int count = groupsThisIsIn.Count;
            for (int i = 0; i < count; i++) {
                // Visibility is only ever set to true here; the left-screen command does not reset
                // it.
                groupsThisIsIn[i].isVisible = true;
            }

            _gameplayStateModel.isDirty = true;

            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }
    }
}
