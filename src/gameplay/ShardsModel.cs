/*
 * Shared count of active shards, raised on spawn and lowered on collection.
 */
using JetBrains.Annotations;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	[UsedImplicitly]
	public class ShardsModel : IInjectable
	{
		public int activeShardsCount;
	}
}
