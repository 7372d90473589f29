/*
 * Runs jumping-bomb animations for a power-up. Each public call looks up the JumpingBombBehaviour
 * attached to the power-up's behaviour, then either starts a coroutine on this engine or, for
 * expiry, calls the behaviour at once. The launch and explosion calls return the Unity Coroutine,
 * so a caller can yield on it to wait until the behaviour's own routine ends.
 */
using UnityEngine;
using System.Collections;

namespace fenlevio.gameplay.JumpingBomb
{
	public class JumpingBombPowerUpSubEngine : foundation.BaseEngine, IJumpingBombPowerUpSubEngine
	{
		public Coroutine PlayLaunchUntilCollision (JumpingBombPowerUpData jumpingBombPowerUpData)
		{
			return StartCoroutine (LaunchUntilCollisionRoutine (jumpingBombPowerUpData));
		}

		public Coroutine PlayExplosion(JumpingBombPowerUpData jumpingBombPowerUpData)
		{
			return StartCoroutine (ExplosionRoutine (jumpingBombPowerUpData));
		}

		public void ExpireJumpingBomb (JumpingBombPowerUpData jumpingBombPowerUpData)
		{
			JumpingBombBehaviour behaviour = GetBehaviourFromData<PowerUpBehaviour> (jumpingBombPowerUpData.PowerUpData).JumpingBombBehaviour;
			behaviour.Expire ();
		}

		private IEnumerator LaunchUntilCollisionRoutine (JumpingBombPowerUpData jumpingBombPowerUpData)
		{
			JumpingBombBehaviour behaviour = GetBehaviourFromData<PowerUpBehaviour> (jumpingBombPowerUpData.PowerUpData).JumpingBombBehaviour;

			yield return behaviour.PlayLaunchUntilCollision ();
		}

		private IEnumerator ExplosionRoutine (JumpingBombPowerUpData jumpingBombPowerUpData)
		{
			JumpingBombBehaviour behaviour = GetBehaviourFromData<PowerUpBehaviour> (jumpingBombPowerUpData.PowerUpData).JumpingBombBehaviour;

			yield return behaviour.PlayExplosion ();
		}
	}
}
