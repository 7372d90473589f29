/*
 * Sticky-bubble explosion: plays its particle system including child systems, waits for it to
 * finish, then runs the base CleanUp, so the coroutine ends only after cleanup.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class StickyBubbleExplosionEffectBehaviour : BaseOverlayEffectBehaviour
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
