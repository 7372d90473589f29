/*
 * Drives a firecracker power-up through its launch and explosion. The launch tween shakes and
 * squashes the firecracker, then makes the body dynamic, kicks it forward and ramps a speed value.
 * The coroutine then steers the body at that speed until an explosion trigger sets the collided
 * flag or Expire ends it. PlayExplosion freezes the body, hides the appearance and waits for the
 * explosion particles. The collision handlers only set flags or dispatch the lifting balloon
 * signal.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay
{
public class FirecrackerBehaviour : PowerUpBehaviour
{
	/// <summary>
	/// Used both as the impulse in MakeExplosive and as the starting speed that the launch tween
	/// ramps up to 25.
	/// </summary>
	private const float INITIAL_FORCE_POWER = 5f;

	public Rigidbody2D thisRigidbody;
	public CircleCollider2D thisCollider;

	public Transform appearance;
	public ParticleSystem launchParticleSystem;
	public ParticleSystem trailParticleSystem;
	public ParticleSystem explosionParticleSystem;

	private bool _isCollided;
	/// <summary>
	/// Set by MakeExplosive at the end of the shake. The first wait loop and the lifting balloon
	/// check both depend on it.
	/// </summary>
	private bool _isExplosive;
	private float _speed;

	/// <summary>
	/// Set by Expire; it ends both wait loops in LaunchUntilCollisionRoutine early.
	/// </summary>
	private bool _isExpired;

	private Sequence _launchSequence;

	public Coroutine PlayLaunchUntilCollision()
	{
		return StartCoroutine(LaunchUntilCollisionRoutine());
	}

	public Coroutine PlayExplosion()
	{
		return StartCoroutine(ExplosionRoutine());
	}

	public void Expire()
	{
		_isExpired = true;
		// Killing the sequence without completing it skips MakeExplosive and the speed ramp if
		// they have not run yet.
		_launchSequence?.Kill();
		_launchSequence = null;
	}

	protected override void OnSpawnedFromPool()
	{
		_isCollided = false;
		_isExpired = false;

		// Returns the pooled firecracker to a kinematic trigger, so it does not collide physically
		// until MakeExplosive.
		thisCollider.isTrigger = true;
		thisRigidbody.bodyType = RigidbodyType2D.Kinematic;

		appearance.gameObject.SetActive(true);
		ResetParticleSystems();
	}

	private IEnumerator LaunchUntilCollisionRoutine()
	{
		_isCollided = false;
		_isExplosive = false;

		AudioEngine.Instance.PlaySFX(Sounds.Gameplay.FIRECRACKER_START, volume: 1f);

		_speed = INITIAL_FORCE_POWER;

		// Timeline: launch particles at 0. The shake runs for 0.8 s while X scale shrinks to 0.5
		// over 0.9 s and returns to 1 from 0.9 to 1.0 s. MakeExplosive fires at 1.0 s, then speed
		// eases from 5 to 25 by 2.0 s.
		_launchSequence = TweenFactory.GameplaySequence()
			    .AppendCallback(PlayLaunchParticles)
			    .Append(appearance.DOShakeRotation(0.8f, 80, 80))
			    .Insert(0, transform.DOScaleX(0.5f, 0.9f))
			    .Insert(0.9f, transform.DOScaleX(1, 0.1f))
			    .AppendCallback(MakeExplosive)
			    .Append(DOTween.To(() => _speed, x => _speed = x, 25, 1).SetEase(Ease.InSine))
			    .SetAutoKill();
		_launchSequence.WaitForCompletion();

		while (!_isExplosive && !_isExpired) // Wait for Tweening complete
		{
			yield return null;
		}

		while (!_isCollided && !_isExpired) // Wait for first collision
		{
			// Each frame keeps the current direction but rescales the velocity to the tweened
			// speed, then turns the firecracker to face along it.
			thisRigidbody.velocity = thisRigidbody.velocity.normalized * _speed;
			transform.right = thisRigidbody.velocity;
			yield return null;
		}
	}

	private IEnumerator ExplosionRoutine()
	{
		// Clearing the flag also stops the lifting balloon check from dispatching during the
		// explosion.
		_isExplosive = false;
		thisCollider.isTrigger = false;
		// A static body stays where it exploded.
		thisRigidbody.bodyType = RigidbodyType2D.Static;
		trailParticleSystem.Stop();
		appearance.gameObject.SetActive(false);

		AudioEngine.Instance.PlaySFX(Sounds.Gameplay.FIRECRACKER_EXPLOSION, volume: 1f);

		PlayExplosionParticles();

		while (explosionParticleSystem.IsAlive()) // Wait until particles end
		{
			yield return null;
		}
	}

	private void PlayLaunchParticles()
	{
		launchParticleSystem.Play();
	}

	private void MakeExplosive()
	{
		// The impulse goes along the firecracker's current facing.
		Vector2 direction = transform.right.normalized;
		_isExplosive = true;
		thisCollider.isTrigger = false;
		thisRigidbody.bodyType = RigidbodyType2D.Dynamic;
		thisRigidbody.AddForce(INITIAL_FORCE_POWER * direction, ForceMode2D.Impulse);
		trailParticleSystem.Play();

		// Checks grid colliders already inside the circle at the moment the body turns solid, so a
		// hit can register without waiting for an enter event.
		ResolveImmediateCollision();
	}

	private void ResolveImmediateCollision()
	{
		var colliders = Physics2D.OverlapCircleAll(thisCollider.transform.position, thisCollider.radius, LayerMask.GetMask(Layers.GRID));
		foreach (Collider2D otherCollider in colliders)
		{
			CheckCollisionAgainstCollider(otherCollider.gameObject);
		}
	}

	private void ResetParticleSystems()
	{
		launchParticleSystem.Stop();
		trailParticleSystem.Stop();
		explosionParticleSystem.Stop();
	}

	private void PlayExplosionParticles()
	{
		explosionParticleSystem.Play();
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy)
		{
			return;
		}

		var otherObject = collision.gameObject;
		CheckCollisionAgainstCollider(otherObject);
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy)
		{
			return;
		}

		// The balloon is signalled only after MakeExplosive, and only if its behaviour still has
		// data.
		if (_isExplosive && collision.gameObject.CompareTag(Tags.LIFTING_BALLOON))
		{
			var collider = collision.GetComponent<LiftingBalloonColliderBehaviour>();
			var liftingBalloonBehaviour = collider.liftingBalloon;
			if (liftingBalloonBehaviour.data != null)
			{
				PowerUpEnteredLiftingBalloonSignal.Dispatch(liftingBalloonBehaviour);
			}
		}
	}

	private void CheckCollisionAgainstCollider(GameObject otherObject)
	{
		// Only explosion trigger objects end the steering loop; other contacts leave the flag
		// unchanged.
		if (otherObject.IsPowerUpExplosionTrigger())
		{
			_isCollided = true;
		}
	}
}
}
