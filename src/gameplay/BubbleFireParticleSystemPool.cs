/*
 * Specializes BehaviourPool for BubbleFireParticleSystems components and adds no members of its
 * own.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class BubbleFireParticleSystemPool : BehaviourPool<BubbleFireParticleSystems>
    {
    }
}
