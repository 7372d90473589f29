/*
 * Attaches a switching hinge to an existing bubble for each config. It finds the grid node by
 * referenceId and requires that node to carry BubbleData. It then links the hinge and the bubble
 * to each other, adds the hinge to the model, configures culling and has the engine create it.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class BuildSwitchingHingesCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected SwitchingHingeModel _switchingHingeModel;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(IEnumerable<SwitchingHingeConfig> switchingHingeConfigs, LevelElementsReferenceMapping referenceMap)
		{
			foreach (SwitchingHingeConfig switchingHingeConfig in switchingHingeConfigs)
			{
				int referenceId = switchingHingeConfig.referenceId;
				// An unset reference (-1) throws, which stops the rest of the build.
				if (referenceId == -1)
				{
					throw new UnityException("Bubble for switching hinge is not set.");
				}

				// The id must be a key in createdGridNodes, or the indexer throws.
				GridNodeData gridNode = referenceMap.createdGridNodes[referenceId];
				if (gridNode.BubbleData == null)
				{
					throw new UnityException("Switching hinge is not set on a valid bubble grid node.");
				}

				SwitchingHingeData data = new SwitchingHingeData {
					isActive = switchingHingeConfig.isActive,
					connectedBubble = gridNode.BubbleData
				};
			    
				gridNode.BubbleData.switchingHinge = data;
				_switchingHingeModel.switchingHinges.Add(data);

				_gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(data);
				_gameplayEngines.switchingHingeEngine.CreateSwitchingHinge(data);
			}
		}
	}
}
