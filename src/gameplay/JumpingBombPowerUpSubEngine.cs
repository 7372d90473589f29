/*
 * Forwards jumping bomb requests to the bomb's behaviour. Launch and explosion run in coroutines
 * started on this engine, and each waits on the behaviour's own coroutine. Expiry finds the
 * behaviour and calls Expire directly, which ends a waiting launch on its next frame.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class JumpingBombPowerUpSubEngine : BaseEngine, IJumpingBombPowerUpSubEngine
{
	public Coroutine PlayLaunchUntilCollision(JumpingBombPowerUpData jumpingBombPowerUpData)
	{
		return StartCoroutine(LaunchUntilCollisionRoutine(jumpingBombPowerUpData));
	}

	public Coroutine PlayExplosion(JumpingBombPowerUpData jumpingBombPowerUpData)
	{
		return StartCoroutine(ExplosionRoutine(jumpingBombPowerUpData));
	}

	public void ExpireJumpingBomb(JumpingBombPowerUpData jumpingBombPowerUpData)
	{
		var behaviour = GetBehaviourFromData<PowerUpBehaviour>(jumpingBombPowerUpData.PowerUpData);
		JumpingBombBehaviour jumpingBombBehaviour = behaviour.JumpingBombBehaviour;
		jumpingBombBehaviour.Expire();
	}

	private IEnumerator LaunchUntilCollisionRoutine(JumpingBombPowerUpData jumpingBombPowerUpData)
	{
		var behaviour = GetBehaviourFromData<PowerUpBehaviour>(jumpingBombPowerUpData.PowerUpData);
		JumpingBombBehaviour jumpingBombBehaviour = behaviour.JumpingBombBehaviour;

		// The wrapper finishes when the behaviour's coroutine does, so a caller waiting on the
		// returned coroutine waits for the whole launch.
		yield return jumpingBombBehaviour.PlayLaunchUntilCollision();
	}

	private IEnumerator ExplosionRoutine(JumpingBombPowerUpData jumpingBombPowerUpData)
	{
		var behaviour = GetBehaviourFromData<PowerUpBehaviour>(jumpingBombPowerUpData.PowerUpData);
		JumpingBombBehaviour jumpingBombBehaviour = behaviour.JumpingBombBehaviour;
		
		yield return jumpingBombBehaviour.PlayExplosion();
	}
}
}
