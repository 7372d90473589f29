/*
 * Adds only signals to IBaseEngine, one per collected item type: plain, iron and sticky bubbles,
 * and shards.
 */
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public interface ICauldronsEngine : IBaseEngine
	{
		Signal<BubbleData> BubbleCollectedSignal { get; }
		Signal<ShardData> ShardCollectedSignal { get; }
		Signal<IronBubbleData> IronBubbleCollectedSignal { get; }
		Signal<StickyBubbleData> StickyBubbleCollectedSignal { get; }
	}
}
