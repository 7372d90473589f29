/*
 * Pool of collection-effect behaviours; all behaviour comes from BehaviourPool.
 */
namespace fenlevio.gameplay
{
	public class BubbleCollectionEffectPool : foundation.BehaviourPool<BubbleCollectionEffectBehaviour>
	{
	}
}
