/*
 * Pool of turbine behaviours, using the generic behaviour pool unchanged.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class TurbinePool : BehaviourPool<TurbineBehaviour>
    {
    }
}
