/*
 * Static checks and one state change on BubbleData, reading the shell, golem and spiky data on
 * each bubble's grid node. ShouldSnap is true only when neither bubble is shelled and neither is a
 * closed golem.
 */
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public static class BubbleDataHelper
	{
		public static void MakeFalling(BubbleData bubble)
		{
			bubble.state = BubbleState.Falling;
			TimeoutableHelper.MarkAsFalling(bubble);
		}

		public static bool IsOneOfThemShelled(BubbleData bubble1, BubbleData bubble2)
		{
			return bubble1.GridNodeData.shellData != null || bubble2.GridNodeData.shellData != null;
		}

		public static bool IsOneOfThemClosedGolem(BubbleData bubble1, BubbleData bubble2)
		{
			// && binds tighter than ||, so each side means the bubble has golem data and that
			// golem is not open.
			return bubble1.GridNodeData.golemData != null && !bubble1.GridNodeData.golemData.isOpen ||
			       bubble2.GridNodeData.golemData != null && !bubble2.GridNodeData.golemData.isOpen;
		}

		public static bool ShouldSnap(BubbleData bubble1, BubbleData bubble2)
		{
			return !(IsOneOfThemShelled(bubble1, bubble2) || IsOneOfThemClosedGolem(bubble1, bubble2));
		}

		public static bool IsSpiky(BubbleData bubble)
		{
			// Spiky data that is present but inactive counts as not spiky.
			return bubble.GridNodeData.spikyBubbleData != null && bubble.GridNodeData.spikyBubbleData.isActive;
		}

		public static bool IsOneOfThemSpiky(BubbleData bubble1, BubbleData bubble2)
		{
			return IsSpiky(bubble1) || IsSpiky(bubble2);
		}
	}
}
