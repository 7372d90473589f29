/*
 * Shows a fire bomb burning on one bubble. StartBurnEffect flies the projectile particles from an
 * origin to this object, plays the launch burst, and then starts the fire unless a stop came in
 * meanwhile. StopBurnEffect plays the final burst, stops the fire and waits for both to end.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay
{
public class FireBombBurningEffectBehaviour : DataBehaviour<FireBombBurningEffectData>
{
	#region Public Fields

	public ParticleSystem fireParticleSystem;
	public ParticleSystem projectileParticleSystem;
	public ParticleSystem launchParticleSystem;
	public ParticleSystem finalParticleSystem;

	#endregion

	#region Private Fields

	/// <summary>
	/// Shared between the two routines, so a stop that arrives during the 0.3 s projectile flight
	/// keeps the fire from starting afterward.
	/// </summary>
	private bool hasBeenStopped;

	#endregion

	#region Public Behaviour Methods

	public Coroutine StartBurnEffect(Vector2 originPosition)
	{
		// Clearing and stopping all four systems first removes anything left from an earlier use
		// of this pooled instance.
		fireParticleSystem.Clear();
		projectileParticleSystem.Clear();
		launchParticleSystem.Clear();
		finalParticleSystem.Clear();

		fireParticleSystem.Stop();
		projectileParticleSystem.Stop();
		launchParticleSystem.Stop();
		finalParticleSystem.Stop();

		return StartCoroutine(StartBurnRoutine(originPosition));
	}

	public Coroutine StopBurnEffect()
	{
		return StartCoroutine(StopBurnRoutine());
	}

	#endregion

	#region Burning Coroutines

	private IEnumerator StartBurnRoutine(Vector2 originPosition)
	{
		hasBeenStopped = false;

		projectileParticleSystem.transform.position = (Vector3) originPosition;
		projectileParticleSystem.Play();
		// A single 0.5-unit-high hop, linear over 0.3 s, ending at this object's position.
		yield return TweenFactory.GameplaySequence().Append(projectileParticleSystem.transform.DOJump(transform.position, 0.5f, 1, 0.3f).SetEase(Ease.Linear)).WaitForCompletion();

		projectileParticleSystem.Stop();

		launchParticleSystem.Play();

		if (!hasBeenStopped)
		{
			fireParticleSystem.Play();
			// Variation, pitch between 0.9 and 1.1 and volume between 0.1 and 0.2 are picked at
			// random for each burn.
			AudioEngine.Instance.PlaySFX(Sounds.Gameplay.GP_MOLOTOV_FIRE_PARTICLE, variationIndex: Random.Range(0, Sounds.Gameplay.GP_MOLOTOV_FIRE_PARTICLE_VARIATIONS), pitch: Random.Range(0.9f, 1.1f), volume: Random.Range(0.1f, 0.2f));
		}
	}

	private IEnumerator StopBurnRoutine()
	{
		hasBeenStopped = true;

		finalParticleSystem.Play();

		fireParticleSystem.Stop();

		yield return new WaitForParticleSystem(finalParticleSystem);

		yield return new WaitForParticleSystem(fireParticleSystem);
	}

	#endregion
}
}
