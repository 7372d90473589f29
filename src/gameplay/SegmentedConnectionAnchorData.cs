/*
 * Anchor data of a segmented connection, pointing at a grid node.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class SegmentedConnectionAnchorData : BehaviourData<SegmentedConnectionAnchorBehaviour>
	{
		public GridNodeData gridNode;
	}
}
