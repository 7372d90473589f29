/*
 * Builds objective collectibles as grid nodes. Each one joins the level's node list, gets physics
 * culling configured, is created in the engine at its grid cell, and is registered by id in both
 * the collectible map and the shared grid node map.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildObjectiveCollectiblesCommand : BaseCommand
    {
        [Inject] protected LevelModel _levelModel;
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute(
            IEnumerable<ObjectiveCollectibleConfig> objectiveCollectibles, 
            LevelElementsReferenceMapping referenceMap)
        {
            foreach (var objectiveCollectibleConfig in objectiveCollectibles) {
                var data = new ObjectiveCollectibleData();
                _levelModel.gridNodeList.Add(data.GridNodeData);
                _gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(data.GridNodeData);
                _gameplayEngines.objectiveCollectibleEngine.CreateCollectible(data, objectiveCollectibleConfig.gridX,
                    objectiveCollectibleConfig.gridY);
                // The collectible map feeds grid group setup in BuildLogicCommand, and the grid
                // node map lets lifting balloons attach to collectibles.
                referenceMap.createdCollectibles[objectiveCollectibleConfig.id] = data;
                referenceMap.createdGridNodes[objectiveCollectibleConfig.id] = data.GridNodeData;
            }
        }
    }
}
