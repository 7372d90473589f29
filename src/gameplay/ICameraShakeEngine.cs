/*
 * Camera shakes: one driven by a count of exploded grid nodes and one for the pigeon house.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface ICameraShakeEngine : IBaseEngine, IInjectable
    {
        void ShakeWithGridNodesExploded(int gridNodesCount);

        void ShakeForPigeonHouse();
    }
}
