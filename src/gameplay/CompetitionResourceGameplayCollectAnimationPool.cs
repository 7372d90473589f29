/*
 * Pool type for spawning and reusing collect animation instances.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class CompetitionResourceGameplayCollectAnimationPool : BehaviourPool<CompetitionResourceGameplayCollectAnimation> { }
}
