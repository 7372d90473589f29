/*
 * Turns level spiky-bubble configs into runtime SpikyBubbleData. Each config's referenceId picks a
 * grid node already recorded in the reference map. The new data and that node are linked both
 * ways, and the data is handed to the spiky bubble engine and added to the model's list. A config
 * with a negative referenceId is logged as an error and skipped, and the loop goes on to the next
 * config.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class BuildSpikyBubblesCommand : BaseCommand {
        [Inject]
        protected GameplayEngines _gameplayEngines;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected SpikyBubbleModel _model;

        public void Execute(
            IEnumerable<SpikyBubbleConfig> spikyBubbles,
            LevelElementsReferenceMapping referenceMap
        ) {
            foreach (SpikyBubbleConfig spikyBubbleConfig in spikyBubbles) {
                int referenceId = spikyBubbleConfig.referenceId;

                // Only a non-negative id is used to index createdGridNodes; -1 or lower means the
                // config has no grid node.
                if (referenceId > -1) {
                    GridNodeData   gridNodeData   = referenceMap.createdGridNodes[referenceId];
                    SpikyBubbleData spikyBubbleData = new SpikyBubbleData {
                        gridNode = gridNodeData,
                        isActive = spikyBubbleConfig.isActive,
                    };

                    gridNodeData.spikyBubbleData = spikyBubbleData;

                    _gameplayEngines.spikyBubbleEngine.Create(spikyBubbleData);
                    _model.spikyBubbles.Add(spikyBubbleData);
                } else {
                    SBDebug.LogError("Grid node for spiky bubbles is not set");
                }
            }
        }
    }
}
