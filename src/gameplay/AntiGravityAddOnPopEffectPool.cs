/*
 * Pool type for pop effects; it adds nothing to BehaviourPool.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
	public class AntiGravityAddOnPopEffectPool : BehaviourPool<AntiGravityAddOnPopEffectBehaviour>
	{
		
	}
}
