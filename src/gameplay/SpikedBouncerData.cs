/*
 * Size and current state of one spiked bouncer; the behaviour rewrites the state on every change.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class SpikedBouncerData : BehaviourData<SpikedBouncerBehaviour> {
        public SpikedBouncerSize size;
        public SpikedBouncerState state;
    }
}
