/*
 * Pool type for spring behaviours, which SpringEngine uses through its springPool field.
 */
using fenlevio.foundation;
using Object = UnityEngine.Object;

namespace fenlevio.gameplay
{
    public class SpringPool: BehaviourPool<SpringBehaviour>
    {
    }
}
