/*
 * Runtime data for a shelled bubble, recording the grid node it sits on.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ShelledBubbleData : BehaviourData<ShelledBubbleBehaviour>
	{
		public GridNodeData gridNode;

		public ShelledBubbleData ()
		{
		}
	}
}
