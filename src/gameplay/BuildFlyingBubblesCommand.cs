/*
 * Creates a flying bubble for each config and links the new bubble data and its grid node to each
 * other before handing the data to the flying bubble engine. Configs with a negative reference id
 * are logged as errors and skipped.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildFlyingBubblesCommand : BaseCommand
	{
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[UsedImplicitly]
		public void Execute(IEnumerable<FlyingBubbleConfig> flyingBubbles, LevelElementsReferenceMapping referenceMap)
		{
			foreach (FlyingBubbleConfig flyingBubbleConfig in flyingBubbles)
			{
				int gridReferenceId = flyingBubbleConfig.referenceId;

				if (gridReferenceId > -1)
				{
					// The id must name a node already present in the map's created grid nodes.
					var gridNode = referenceMap.createdGridNodes[gridReferenceId];
					
					var flyingBubbleData = new FlyingBubbleData{gridNode = gridNode}; 
					gridNode.flyingBubbleData = flyingBubbleData;
					_gameplayEngines.flyingBubbleEngine.Create(flyingBubbleData);
				}
				else
				{
					SBDebug.LogError("Grid node for flying bubbles is not set");
				}
			}
		}
	}
}
