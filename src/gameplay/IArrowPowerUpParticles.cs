/*
 * Plays the arrow power-up explosion effect at a world position and rotation.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public interface IArrowPowerUpParticles
    {
        void PlayExplosion(Vector3 position, Quaternion rotation);
    }
}
