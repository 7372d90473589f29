/*
 * Removes a set of switching hinges inside one gameplay state change. For each hinge, the hinge
 * and its bubble drop their links to each other, the hinge engine removes it, and the state is
 * marked dirty. After the loop, grid nodes no longer held by a hinge are dropped, and then the
 * change is closed.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class DestroySwitchingHingesCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject] protected GameplayStateModel _gameplayStateModel;

        public void Execute(IEnumerable<SwitchingHingeData> switchingHingesToDestroy)
        {
            _gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
            foreach (var switchingHingeData in switchingHingesToDestroy)
            {
                // The bubble side is cleared first, because the next line drops the hinge's only
                // reference to that bubble.
                switchingHingeData.connectedBubble.switchingHinge = null;
                switchingHingeData.connectedBubble = null;
                _gameplayEngines.switchingHingeEngine.RemoveSwitchingHinge(switchingHingeData);
                _gameplayStateModel.isDirty = true;
            }

            // This runs once after the loop, and it still runs when the input is empty.
            _gameplayNoAllocCommands.DropUnhingedGridNodesCommand.Execute(GridNodesExplosionReason.None);
            
            _gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
        }
    }
}
