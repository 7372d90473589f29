/*
 * Concrete pool type for color-sequencer transition effect behaviours.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class ColorSequenceTransitionEffectPool : BehaviourPool<ColorSequencerTransitionEffectBehaviour>
	{
	}
}
