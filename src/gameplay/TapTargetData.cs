/*
 * Data record for a tap target, naming the bubble it marks.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class TapTargetData : BehaviourData<TapTargetBehaviour>
	{
		public BubbleData bubbleData;
	}
}
