using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class ResolveJumpingBombOnCollisionCommand : BaseNoAllocCommand {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public ResolveJumpingBombOnCollisionCommand()
            : base() {}

        /// <summary>
        /// An adjacent bomb can be activated twice in one call, once as otherBubble and once in the
        /// neighbour scan.
        /// </summary>
        public void Execute(BubbleData shotBubble, BubbleData otherBubble) {
            //if the other bubble has a JB POWER UP, it activates independently of its bubble state
            if (otherBubble.powerUp != null
                && otherBubble.powerUp.type == config.PowerUpType.JumpingBomb) {

                _gameplayNoAllocCommands.ActivateJumpingBombOnBubbleHitCommand.Execute(shotBubble, otherBubble);
            }

            //if both bubbles are in grid, then we have to check if the other bubble has a JB POWER UP among the neighbours of the shot bubble
            if (shotBubble.state == BubbleState.Grid && otherBubble.state == BubbleState.Grid) {
                // Scans the neighbours of the shot bubble's grid node, so bombs next to where it
                // landed are activated too.
                List<GridNodeData> adjacentNodes = shotBubble.GridNodeData.adjacentNodes;
                for (int i = 0, count = adjacentNodes.Count; i < count; i++) {
                    GridNodeData adjacentNode = adjacentNodes[i];
                    BubbleData otherBubbleMaybe = adjacentNode.BubbleData;
                    if (otherBubbleMaybe != null && otherBubbleMaybe.powerUp != null && otherBubbleMaybe.powerUp.type == config.PowerUpType.JumpingBomb) {

                        _gameplayNoAllocCommands.ActivateJumpingBombOnBubbleHitCommand.Execute(shotBubble, otherBubbleMaybe);
                    }
                }
            }
        }
    }
}
