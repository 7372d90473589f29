using JetBrains.Annotations;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Model data for a shard. Has a reference to its behaviour.
	/// </summary>
	[UsedImplicitly]
	public class ShardData : BehaviourData<ShardBehaviour>, ICompanionCollectible
	{
		/// <summary>
		/// Picks the shard sprite.
		/// </summary>
		public BubbleColor color;
		public bool        isAntiGravityAddOn;
	}
}
