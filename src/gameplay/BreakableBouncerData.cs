/*
 * Data type tied to BreakableBouncerBehaviour through the generic BehaviourData base.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class BreakableBouncerData : BehaviourData<BreakableBouncerBehaviour> {
    }
}
