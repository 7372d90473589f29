/*
 * Color sequencer visuals: indicators are built and removed on a BubbleBehaviour, while
 * transitions are played from BubbleData with the old color and a delay and removed per behaviour.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IColorSequencerSubEngine : IBaseEngine, IInjectable
    {
        void BuildIndicator(BubbleBehaviour bubble);

        void RemoveIndicator(BubbleBehaviour bubble);

        void PlayTransition(BubbleData bubble, BubbleColor oldColor, float delay);

        void RemoveTransitions(BubbleBehaviour bubble);
    }
}
