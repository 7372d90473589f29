/*
 * Destroys every lifting balloon attached to each given grid node by handing each balloon to the
 * single-balloon destroy command.
 */
using System.Collections.Generic;
using fenlevio.application;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class DestroyConnectedLiftingBalloonsCommand : BaseNoAllocCommand
    {
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute(System.Collections.Generic.List<GridNodeData> gridNodes)
        {
            for (int i = 0; i < gridNodes.Count; i++)
            {
                var gridNode = gridNodes[i];
                var connectedBalloons = gridNode.attachedBalloons;
                // Loops until the list is empty instead of indexing forward, because the destroy
                // command removes the balloon from this same list. The loop depends on that
                // removal to end, and taking the last item avoids shifting the rest.
                while(connectedBalloons.Count > 0)
                {
                    _gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(connectedBalloons[connectedBalloons.Count-1]);
                }
            }
        }
    }
}
