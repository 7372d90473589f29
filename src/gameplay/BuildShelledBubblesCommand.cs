/*
 * For each shelled-bubble config, looks up the grid node it refers to through the reference map
 * and runs the per-node shell command. A config with no node is logged and skipped.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	[UsedImplicitly]
	public class BuildShelledBubblesCommand : BaseCommand
	{
		[Inject] protected GameplayEngines           _gameplayEngines;
		[Inject] protected GameplayNoAllocCommands   _gameplayNoAllocCommands;

		public void Execute(IEnumerable<ShelledBubbleConfig> shelledBubbles, LevelElementsReferenceMapping referenceMap)
		{
			foreach (var shelledBubbleConfig in shelledBubbles)
			{
				int referenceId = shelledBubbleConfig.referenceId;
				// A referenceId of -1 marks a config with no grid node. It is reported and the
				// loop goes on to the next config.
				if (referenceId == -1) {
					SBDebug.LogError("Grid node for shell is not set");
				} else {
					GridNodeData gridNodeData = referenceMap.createdGridNodes[referenceId];
					_gameplayNoAllocCommands.BuildShellForBubbleCommand.Execute(gridNodeData);
				}
			}
		}
	}
}
