/*
 * A component that exposes one public ParticleSystem field and has no logic of its own.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class BubbleFireParticleSystems : MonoBehaviour
    {
        public ParticleSystem fireParticleSystem;
    }
}
