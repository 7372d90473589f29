/*
 * Pooled effect that plays its particle system, including child systems, waits until all of them
 * finish, then returns itself to the pool.
 */
namespace fenlevio.gameplay {
	using System.Collections;
	using UnityEngine;

	public class IronBubbleExplosionEffectBehaviour : BaseOverlayEffectBehaviour {
		public ParticleSystem effectParticleSystem;

		public IEnumerator ShowEffect() {
			effectParticleSystem.Play(true);

			yield return new WaitForParticleSystem(effectParticleSystem, withChildren: true);

			CleanUp();
		}
	}
}
