/*
 * Per add-on settings: the owning grid node, the upward force, and a dropped flag that stops the
 * lift.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class AntiGravityAddOnData : BehaviourData<AntiGravityAddOnBehaviour>
	{
		public GridNodeData gridNode;
		public float lift;
		public bool isDropped;

		public AntiGravityAddOnData()
		{
			isDropped = false;
		}
	}
}
