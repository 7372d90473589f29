/*
 * Pool of shard-effect behaviours; all behaviour comes from BehaviourPool.
 */
namespace fenlevio.gameplay
{
	public class ShardCollectionEffectPool : foundation.BehaviourPool<ShardCollectionEffectBehaviour>
	{
	}
}
