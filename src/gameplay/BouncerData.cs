/*
 * Data half of a bouncer, bound to a BouncerBehaviour; it adds no members.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class BouncerData : BehaviourData<BouncerBehaviour> {
        
    }
}
