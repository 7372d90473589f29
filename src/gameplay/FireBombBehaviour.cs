/*
 * Plays the fire bomb activation. The sprite grows to 1.5 times its size over 0.1 s, then turns
 * clear as the explosion particles and sound start. OnSpawnedFromPool undoes the clear color and
 * the scale so a reused bomb is visible again.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
public class FireBombBehaviour : PowerUpBehaviour
{
	#region Public Fields

	public SpriteRenderer appearance;
	public ParticleSystem explosionParticleSystem;

	#endregion

	#region Public Behaviour Methods

	public Coroutine PlayActivation()
	{
		return StartCoroutine(ActivationRoutine());
	}

	#endregion

	#region Lifetime

	protected override void OnSpawnedFromPool()
	{
		appearance.color = Color.white;
		appearance.transform.localScale = Vector3.one;
	}

	#endregion

	#region Animations

	private IEnumerator ActivationRoutine()
	{
		// The wait ends right after the callback at 0.1 s, so callers resume once the explosion
		// has begun, not when its particles finish.
		yield return TweenFactory.GameplaySequence()
					 .SetAutoKill()
					 .Insert(0, appearance.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutSine))
					 .InsertCallback(0.1f, StartExplosion)
					 .WaitForCompletion();
	}

	private void StartExplosion()
	{
		appearance.color = Color.clear;
		explosionParticleSystem.Play();
		AudioEngine.Instance.PlaySFX(Sounds.Gameplay.GP_MOLOTOV_POWERUP_EXPLOSION);
	}

	#endregion
}
}
