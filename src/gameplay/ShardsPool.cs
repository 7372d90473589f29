using JetBrains.Annotations;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Pool for shard behaviours
	/// </summary>
	[UsedImplicitly]
	public class ShardsPool : BehaviourPool<ShardBehaviour> {
	}
}
