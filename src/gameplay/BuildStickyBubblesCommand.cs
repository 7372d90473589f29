/*
 * Creates sticky bubbles at their grid coordinates. Each one's grid node data is configured for
 * culling and created by the engine. It is then added to the level's grid node list and registered
 * in createdGridNodes by config id, so later connection builders can attach to it.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildStickyBubblesCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected LevelModel _levelModel;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(IEnumerable<config.StickyBubbleConfig> stickyBubbles, LevelElementsReferenceMapping referenceMap)
		{
			foreach (StickyBubbleConfig stickyBubbleConfig in stickyBubbles)
			{
				StickyBubbleData data = new StickyBubbleData();
				// Culling is configured on the sticky bubble's grid node data, not on the sticky
				// data itself.
				_gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(data.GridNodeData);
				_gameplayEngines.stickyBubbleEngine.CreateStickyBubble(data, stickyBubbleConfig.gridX, stickyBubbleConfig.gridY);
			    
                _levelModel.gridNodeList.Add(data.GridNodeData);
			    // The indexer overwrites any node already stored under the same id.
			    referenceMap.createdGridNodes[stickyBubbleConfig.id] = data.GridNodeData;
			}
		}
    }
}
