/*
 * Places the level's grid bubbles. Each config gets a color: black if the config marks it black,
 * otherwise a color group drawn at random from difficulty-adjusted probabilities, limited by the
 * bubble's group mask and mapped through groupToColorMap. The bubble data is then created in the
 * engine and registered by id in the reference maps, and its hinge is built. Colors must be
 * assigned to groups before this runs.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class BuildGridBubblesCommand : BaseCommand
    {
        [Inject] protected LevelModel _levelModel;
        [Inject] protected BubbleColorModel _bubbleColorModel;
        [Inject] protected IBubblesEngine _bubblesEngine;
        [Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        public void Execute(IEnumerable<BubbleConfig> bubbleConfigs, 
            float[] levelColorGroupProbabilties, 
            LevelElementsReferenceMapping referenceMap, 
            float bubbleColorDifficultyAdjustment)
        {
            foreach (var bubbleConfig in bubbleConfigs)
            {
                var color = BubbleColor.Black;
                var possibleColorList = (List<BubbleColor>) null;
                if (!bubbleConfig.isBlack)
                {
                    float[] adjustedProbabilities;
                    bool[] availableColorGroupsMask;
                    // Adjust combines the level-wide group probabilities, this bubble's
                    // allowed-group mask and the difficulty factor into adjusted weights and a
                    // mask. The index drawn from them is cast straight to ColorGroup, so array
                    // positions must line up with the enum order.
                    BubbleColorDifficultyAdjustmentHelper.Adjust(levelColorGroupProbabilties, bubbleConfig.colorGroupsMask,
                        out adjustedProbabilities, out availableColorGroupsMask, bubbleColorDifficultyAdjustment);
                    var group = (ColorGroup) RandomIndexGenerator.GetIndex(adjustedProbabilities, availableColorGroupsMask);
                    color = _bubbleColorModel.groupToColorMap[group];
                }
                var data = BuildBubble(bubbleConfig, color, possibleColorList);
                
                // createdGridNodes is shared with iron bubbles and collectibles, so an id repeated
                // across these kinds overwrites the earlier node. Lifting balloons later attach
                // through this map.
                referenceMap.createdBubbles[bubbleConfig.id] = data;
                referenceMap.createdGridNodes[bubbleConfig.id] = data.GridNodeData;
                // The hinge is built after the bubble exists in the engine and the maps, and it
                // receives the same data instance.
                _gameplayNoAllocCommands.BuildHingeForBubbleCommand.Execute(bubbleConfig.hinge.type, bubbleConfig.hinge.isGolden, data);
            }
        }

        /// <summary>
        /// Creates the bubble in the grid state. It adds the grid node to the level's node list and
        /// configures physics culling before the engine creates the bubble at its grid cell.
        /// </summary>
        private BubbleData BuildBubble(
            BubbleConfig bubbleConfig, 
            BubbleColor color,
            List<BubbleColor> possibleColorGroups)
        {
            var data = new BubbleData
            {
                color = color,
                GridNodeData =
                {
                    isWeakConnecting = bubbleConfig.isWeakConnecting
                },
                state = BubbleState.Grid
            };
            
            _levelModel.gridNodeList.Add(data.GridNodeData);
            _gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(data.GridNodeData);
            _bubblesEngine.CreateBubble(new BubblesEngine.GridBubbleVO
            {
                bubble = data,
                gridX = bubbleConfig.gridX,
                gridY = bubbleConfig.gridY
            });

            return data;
        }
    }
}
