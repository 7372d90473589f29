/*
 * Plays the bomb power-up's pre-explosion and explosion animations for the launch command. Each
 * public method starts a routine that gets the BombBehaviour through the power-up's
 * PowerUpBehaviour and waits for that behaviour's own animation. The Coroutine is returned so the
 * caller can yield on it.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay.Bomb {
	public class BombPowerUpSubEngine: BaseEngine, IBombPowerUpSubEngine {
		public Coroutine PlayPreExplosion(BombPowerUpData bombPowerUpData) {
			return StartCoroutine(PreExplosionRoutine(bombPowerUpData));
		}

		public Coroutine PlayExplosion(BombPowerUpData bombPowerUpData) {
			return StartCoroutine(ExplosionRoutine(bombPowerUpData));
		}

		private static IEnumerator PreExplosionRoutine(BombPowerUpData bombPowerUpData) {
			BombBehaviour bombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(bombPowerUpData.PowerUpData).BombBehaviour;
			yield return bombBehaviour.PlayPreExplosion();
		}

		private static IEnumerator ExplosionRoutine(BombPowerUpData bombPowerUpData) {
			BombBehaviour bombBehaviour = GetBehaviourFromData<PowerUpBehaviour>(bombPowerUpData.PowerUpData).BombBehaviour;
			yield return bombBehaviour.PlayExplosion();
		}
	}
}
