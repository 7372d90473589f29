/*
 * Builds iron bubbles as grid nodes. It first lets the iron bubble engine prepare for the given
 * count. Then, for each config, it configures culling, creates the bubble at its grid cell, adds
 * its node to the level's node list and registers it by id for later lookups such as lifting
 * balloons.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildIronBubblesCommand : BaseCommand
    {
        [Inject] protected GameplayEngines _gameplayEngines;
        [Inject] protected LevelModel _levelModel;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute(int ironBubblesCount, IEnumerable<IronBubbleConfig> ironBubbles, LevelElementsReferenceMapping referenceMap)
        {
            // The null check covers only the preparation call. The loop below calls the engine
            // directly, so a non-empty config list needs the engine to exist.
            if (_gameplayEngines.ironBubbleEngine != null)
            {
                _gameplayEngines.ironBubbleEngine.PrepareIronBubbleCreation(ironBubblesCount);
            }
            foreach (var ironBubbleConfig in ironBubbles)
            {
                var data = CreateDataFromConfig(ironBubbleConfig);
                _gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(data.GridNodeData);
                _gameplayEngines.ironBubbleEngine.CreateIronBubble(data, ironBubbleConfig.gridX, ironBubbleConfig.gridY);
                _levelModel.gridNodeList.Add(data.GridNodeData);
                referenceMap.createdGridNodes[ironBubbleConfig.id] = data.GridNodeData;
            }
        }

        /// <summary>
        /// Only the weak-connecting flag is taken from the config; the grid position goes to the
        /// engine separately.
        /// </summary>
        private static IronBubbleData CreateDataFromConfig(IronBubbleConfig config) {
            var data = new IronBubbleData
            {
                GridNodeData =
                {
                    isWeakConnecting = config.isWeakConnecting
                }
            };
            return data;
        }
    }
}
