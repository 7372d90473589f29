/*
 * Data counterpart typed to SpikesBehaviour through the generic BehaviourData base.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class SpikesData : BehaviourData<SpikesBehaviour> {
    }
}
