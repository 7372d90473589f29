/*
 * Pool of flash-effect behaviours; all behaviour comes from BehaviourPool.
 */
namespace fenlevio.gameplay
{
	public class BubbleFlashEffectPool : foundation.BehaviourPool<BubbleFlashEffectBehaviour>
	{
	}
}
