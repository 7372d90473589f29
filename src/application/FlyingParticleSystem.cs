/*
 * A flying icon whose particles restart from empty when played and stop when it is disabled.
 */
using UnityEngine;

namespace fenlevio.application {
	public class FlyingParticleSystem : FlyingIcon {
		public ParticleSystem particles;

		public void PlayParticles() {
			particles.Clear();
			particles.Play();
		}

		void OnDisable() {
			particles.Stop();
		}
	}
}
