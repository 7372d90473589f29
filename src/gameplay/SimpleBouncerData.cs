/*
 * Runtime data for a simple bouncer; declares no fields of its own.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class SimpleBouncerData : BehaviourData<SimpleBouncerBehaviour>
    {
    }
}
