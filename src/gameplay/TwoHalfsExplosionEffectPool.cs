/*
 * Pool of two-halves explosion effect behaviours, adding nothing to its base.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class TwoHalfsExplosionEffectPool : BehaviourPool<TwoHalfsExplosionEffectBehaviour>
	{
	}
}
