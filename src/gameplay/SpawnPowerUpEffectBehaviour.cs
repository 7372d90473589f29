/*
 * Plays the particle system together with its child systems, waits until it has finished, then
 * calls the base CleanUp.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.gameplay
{
    public class SpawnPowerUpEffectBehaviour : BaseOverlayEffectBehaviour
    {
        public ParticleSystem effectParticleSystem;

        public IEnumerator ShowEffect()
        {
            effectParticleSystem.Play(true);

            yield return new WaitForParticleSystem(effectParticleSystem, true);

            CleanUp();
        }
    }
}
