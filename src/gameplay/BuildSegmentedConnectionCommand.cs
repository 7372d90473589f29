/*
 * Generic builder for two-ended connections between grid nodes. For each config it finds both end
 * nodes in createdGridNodes from the first two bubbleRefs and links them to each other. It then
 * gets a data instance from the subclass, sets its connected nodes, configures culling and adds
 * one anchor per end. Last, it hands both nodes, the config and the data to the subclass for its
 * type-specific links.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using UnityEngine;

namespace fenlevio.gameplay
{
	public abstract class BuildSegmentedConnectionCommand<TBehaviour, TConfig, TData> : BaseCommand 
		where TBehaviour : MonoBehaviour
		where TConfig : SegmentedConnectionConfig
		where TData : SegmentedConnectionData<TBehaviour, TData>
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;
		
		[Inject]
		protected LevelModel _levelModel;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(IEnumerable<TConfig> configs, LevelElementsReferenceMapping referenceMap)
		{
			foreach (var config in configs)
			{
				// Both ids must already be keys in createdGridNodes, or the indexer throws;
				// entries past index 1 are not read.
				GridNodeData node1 = referenceMap.createdGridNodes[config.bubbleRefs[0]];
				GridNodeData node2 = referenceMap.createdGridNodes[config.bubbleRefs[1]];
				node1.connectedNodes.Add(node2);
				node2.connectedNodes.Add(node1);
				var data = CreateDataInstance();

				data.connectedGridNodes = new List<GridNodeData>{node1, node2};
				_gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(data);
				data.anchors = new List<SegmentedConnectionAnchorData>
				{
					new SegmentedConnectionAnchorData {gridNode = node1},
					new SegmentedConnectionAnchorData {gridNode = node2},
				};

				ExecuteTypeSpecificLinkages(node1, node2, config, data);
			}
		}

		protected abstract TData CreateDataInstance();

		protected abstract void ExecuteTypeSpecificLinkages(GridNodeData node1, GridNodeData node2, TConfig config, TData data);
	}
}
