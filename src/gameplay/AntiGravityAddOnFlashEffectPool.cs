/*
 * Pool type for flash effects; it adds nothing to BehaviourPool.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
	public class AntiGravityAddOnFlashEffectPool : BehaviourPool<AntiGravityAddOnFlashEffectBehaviour> {
	}
}
