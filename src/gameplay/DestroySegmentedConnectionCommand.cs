/*
 * Unlinks a segmented connection from its grid nodes. For each connected node, a subclass first
 * removes the data attached to it. The node is then dropped from the neighbour lists of the other
 * connected nodes. After all nodes are done, the subclass passes the connection to its engine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay
{
	public abstract class DestroySegmentedConnectionCommand<TBehaviour, TData> : BaseNoAllocCommand
		where TBehaviour : MonoBehaviour
		where TData : SegmentedConnectionData<TBehaviour, TData>
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		public void Execute(TData data)
		{
			var connectedGridNodes = data.connectedGridNodes;

			for (int i = 0, j = connectedGridNodes.Count; i < j; i++)
			{
				var gridNode = connectedGridNodes[i];
				RemoveAttachedData(gridNode, data);
				
				foreach (var otherGridNode in data.connectedGridNodes)
				{
					if (otherGridNode != gridNode)
					{
						otherGridNode.connectedNodes.Remove(gridNode);
					}
				}
			}
			// Runs once, after every connected node has been unlinked.
			CallToEngine(data);
		}

		protected abstract void RemoveAttachedData(GridNodeData gridNode, TData connectionData);
		protected abstract void CallToEngine(TData connectionData);
	}
}
