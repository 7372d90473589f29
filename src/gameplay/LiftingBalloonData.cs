/*
 * Data for a lifting balloon, naming the grid node it is tied to and carrying its physics culling
 * info.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class LiftingBalloonData : BehaviourData<LiftingBalloonBehaviour>, ICullableData
	{
		public GridNodeData connectedGridNode;

		public PhysicsCullingInfo PhysicsCullingInfo { get; set; }
	}
}
