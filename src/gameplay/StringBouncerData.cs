/*
 * Graph node for one bouncer pin: it holds the connections touching the pin and the set of pins it
 * is joined to. The controller trims this set and checks it for emptiness to decide when the pin
 * goes.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class StringBouncerData : BehaviourData<StringBouncerBehaviour>
    {
        public List<StringBouncerConnectionData> connections = new List<StringBouncerConnectionData>();
        public HashSet<StringBouncerData> adjacentBouncers = new HashSet<StringBouncerData>();
    }
}
