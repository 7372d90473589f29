/*
 * Data for one connection, naming the two bouncer pins it joins; its view is parented to node1 and
 * stretched to node2.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class StringBouncerConnectionData : BehaviourData<StringBouncerConnectionBehaviour>
    {
        public StringBouncerData node1;
        public StringBouncerData node2;
    }
}
