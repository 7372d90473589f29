/*
 * Turns golem bubble configs into runtime data. Each config's reference id picks a grid node that
 * the reference map has already created. The new data is added to the model and linked back from
 * that node. It then gets physics culling set up and is handed to the golem engine, which builds
 * its view.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildGolemBubblesCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;
		
		[Inject]
		protected GolemBubbleModel _golemBubbleModel;
		
		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		
		public void Execute(IEnumerable<GolemBubbleConfig> golemBubbles, LevelElementsReferenceMapping referenceMap)
		{
			foreach (GolemBubbleConfig golemBubbleConfig in golemBubbles)
			{
				int referenceId = golemBubbleConfig.referenceId;
				// An id of -1 means no node was assigned, so the entry is logged and skipped
				// rather than indexing the map.
				if (referenceId == -1)
				{
					SBDebug.LogError("Grid node for golem is not set");
					continue;
				}
				
				GridNodeData gridNodeData = referenceMap.createdGridNodes[referenceId];
				
				GolemBubbleData golemBubbleData = new GolemBubbleData
				{
					gridNode = gridNodeData,
					isOpen = golemBubbleConfig.isOpen
				};
				
				_golemBubbleModel.golems.Add(golemBubbleData);
				gridNodeData.golemData = golemBubbleData;
				_gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(golemBubbleData);
				_gameplayEngines.golemBubbleEngine.Create(golemBubbleData);
			}
		}
	}
}
