/*
 * Removes objective collectibles from a given list of grid nodes and credits the Collectibles
 * objective for each one. For every node that carries collectible data, it reads the collectible's
 * world position, sends the UI a fly-icon animation from that point, disconnects and removes the
 * node through the inherited base, adds one to the objective, destroys the collectible's behaviour
 * and plays a sound. Nodes without collectible data are skipped.
 */
using System.Collections.Generic;

using UnityEngine;

using fenlevio.application;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class CollectObjectiveCollectiblesCommand : UpdateGridNodesCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplayUISignals _gameplayUISignals;

        public CollectObjectiveCollectiblesCommand() {}

        public void Execute(List<GridNodeData> gridNodeList)
        {
            foreach (GridNodeData gridNode in gridNodeList)
            {
                if (gridNode.ObjectiveCollectibleData != null)
                {
                    ObjectiveCollectibleData collectibleData = gridNode.ObjectiveCollectibleData;
                    // The position is read before DestroyCollectible detaches the behaviour,
                    // because GetWorldPosition looks up the attached behaviour.
                    Vector2 collectiblePosition = _gameplayEngines.objectiveCollectibleEngine.GetWorldPosition(collectibleData);
                    _gameplayUISignals.toUI.playFlyObjectiveIconAnimation.Dispatch(collectiblePosition);
                    DisconnectAndRemoveNode(gridNode);
                    _gameplayNoAllocCommands.UpdateObjectiveCommand.Execute(ObjectiveType.Collectibles, 1);
                    _gameplayEngines.objectiveCollectibleEngine.DestroyCollectible(gridNode.ObjectiveCollectibleData);

                    PlaySoundCommand.Data soundData = new PlaySoundCommand.Data().ConfigureAsSFX(Sounds.Gameplay.CUPCAKE_COLLECTED);
                    _gameplayNoAllocCommands.PlaySoundCommand.Execute(soundData);
                }
            }
        }
    }
}
