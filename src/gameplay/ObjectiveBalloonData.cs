/*
 * Balloon data bound to its behaviour; records whether the balloon reached the top.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ObjectiveBalloonData : BehaviourData<ObjectiveBalloonBehaviour>
	{
		public bool hasReachedTheTop;
	}
}
