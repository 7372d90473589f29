/*
 * Holds one iron magnet's state, strength and radius as data typed to IronMagnetBehaviour.
 */
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class IronMagnetData : BehaviourData<IronMagnetBehaviour> {
        public IronMagnetState state;
        public IronMagnetStrength strength;
        public float radius;
    }
}
