/*
 * Explodes one grid node hit by fire and reports whether an explosion was started. Off-screen
 * nodes are ignored. An empty node is exploded, while a node with a bubble is exploded only if it
 * is connected to other nodes.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay
{
    public class FireHitsGridNodeCommand : BaseNoAllocCommand
    {
        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public bool Execute(GridNodeData gridNodeData, GridNodesExplosionReason explosionReason)
        {
            var wasExploded = false;

            if (!gridNodeData.isOnScreen)
            {
                return false;
            }

            if (gridNodeData.BubbleData == null || gridNodeData.IsConnectedToOtherNodes)
            {
                // explode gridNode (and spark though rope)
                _gameplayNoAllocCommands.ExplodeGridNodesCommand.Execute(new ExplodeGridNodesEffectData(
                    new List<GridNodeData>() { gridNodeData }, explosionReason));

                wasExploded = true;
            }

            return wasExploded;
        }
    }
}
