using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	/// <summary>
	/// A hinge holds either a bubble or a sliding bouncer in place; golden hinges count for the
	/// GoldenHinges objective.
	/// </summary>
	public class HingeData : BehaviourData<BaseHingeBehaviour>
	{
		public BubbleData connectedBubble;
		public SlidingBouncerData connectedBouncer;
		public HingeType hingeType;
		public bool isGolden;
	}
}
