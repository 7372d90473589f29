/*
 * Holds the renderer and particles for the pigeon ship's monument.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class PigeonShipMonument : MonoBehaviour
    {
        public SpriteRenderer   spriteRenderer;
        public ParticleSystem   monumentParticleSystem;
    }
}
