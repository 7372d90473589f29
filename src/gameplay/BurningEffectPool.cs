/*
 * Declares a BehaviourPool of FireBombBurningEffectBehaviour with no members of its own.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class BurningEffectPool : BehaviourPool<FireBombBurningEffectBehaviour> { }
}
