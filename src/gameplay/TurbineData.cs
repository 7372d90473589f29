/*
 * Holds one turbine's settings (rotation type, duration and force) and its connected and clogging
 * grid nodes.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class TurbineData : BehaviourData<TurbineBehaviour>
    {
        public TurbineRotationType turbineType;
        public float duration;
        public float force;
        public GridNodeData connectedGridNode;
        public GridNodeData cloggingGridNode;
    }
}
