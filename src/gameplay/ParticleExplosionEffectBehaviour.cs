/*
 * Plays the particle system and returns the coroutine, which finishes when WaitForParticleSystem
 * completes, so callers can yield until the effect ends.
 */
using System.Collections;
using UnityEngine;

namespace fenlevio.gameplay
{
	public class ParticleExplosionEffectBehaviour : MonoBehaviour
	{
		public ParticleSystem effectParticleSystem;

		public Coroutine StartEffectAnimation()
		{
			return StartCoroutine(AnimationRoutine());
		}

		private IEnumerator AnimationRoutine()
		{
			effectParticleSystem.Play();
			yield return new WaitForParticleSystem(effectParticleSystem, true);
		}
	}
}
