/*
 * Ties a flying bubble to its grid node and defines a flying time of 2.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class FlyingBubbleData : BehaviourData<FlyingBubbleBehaviour>
	{
		public const float FLYING_TIME = 2f;
		public GridNodeData gridNode;
	}
}
