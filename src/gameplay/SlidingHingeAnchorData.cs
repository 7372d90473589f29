/*
 * Data counterpart typed to SlidingHingeAnchorBehaviour through the generic BehaviourData base.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class SlidingHingeAnchorData : BehaviourData<SlidingHingeAnchorBehaviour> {
    }
}
