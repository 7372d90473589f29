/*
 * Model data shared by segmented connections: the grid nodes it links, its anchors and optional
 * physics-culling info. The engine treats the first two connected nodes as the connection's ends.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public abstract class SegmentedConnectionData<TBehaviour, TData> : BehaviourData<TBehaviour>, ICullableData
		where TData : SegmentedConnectionData<TBehaviour, TData>
		where TBehaviour : UnityEngine.MonoBehaviour
	{
		public List<GridNodeData> connectedGridNodes = new List<GridNodeData>();
		public List<SegmentedConnectionAnchorData> anchors = new List<SegmentedConnectionAnchorData>();

		public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
	}
}
