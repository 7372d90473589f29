/*
 * Drives a jumping bomb power-up. PlayLaunchUntilCollision makes the body dynamic with a spin and
 * a first jump, then waits until an explosion trigger or cauldron hit sets the collided flag, or
 * until Expire. Each jump moves the bomb to an invulnerable layer, applies an impulse and pulses
 * the scale up and back. Meanwhile the landing flag blocks bouncer re-jumps and lifting balloon
 * signals. PlayExplosion ends any running pulse, hides and freezes the bomb and waits for its
 * particles.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;
using Random = UnityEngine.Random;

namespace fenlevio.gameplay
{
public class JumpingBombBehaviour : PowerUpBehaviour
{
	private const float INITIAL_FORCE_POWER = 50f;
	private const float BOUNCER_JUMP_FORCE_POWER = 50f;
	/// <summary>
	/// Length of a jump's scale pulse, 0.175 s up and 0.175 s down, during which the bomb stays on
	/// the invulnerable layer.
	/// </summary>
	private const float INVULNERABLE_TIME = 0.35f;
	
	public Rigidbody2D rigidbodyHere;
	public Collider2D colliderHere;
	public ParticleSystem leftTrailParticleSystem;
	public ParticleSystem rightTrailParticleSystem;
	public ParticleSystem explosionParticleSystem;
	public GameObject appearance;

	/// <summary>
	/// True while a jump pulse runs. While it is set, bouncer contacts and balloon triggers are
	/// ignored.
	/// </summary>
	private bool _waitForLanding;
	private bool _isExpired;
	private Sequence _jumpSequence;
	private bool _isCollided;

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
	}

	protected override void OnSpawnedFromPool()
	{
		rigidbodyHere.bodyType = RigidbodyType2D.Kinematic;
		
		// The collider starts disabled, so a pooled bomb touches nothing until the launch enables
		// it.
		colliderHere.enabled = false;
		colliderHere.isTrigger = true;

		appearance.SetActive(true);

		transform.localScale = Vector3.one;

		_isExpired = false;
		_isCollided = false;
	}

	private IEnumerator LaunchUntilCollisionRoutine()
	{
		Vector2 direction;

		// A zero direction in the data means none was set. In that case the bomb goes mostly
		// upward with a small random tilt, for example a random 0.1 gives (0.1, 1), which is then
		// normalised.
		if (data.JumpingBombPowerUpData.initialJumpForceDirection != Vector2.zero)
		{
			direction = data.JumpingBombPowerUpData.initialJumpForceDirection;
		}
		else
		{
			direction = Vector2.up + Random.Range(-0.2f, 0.2f) * Vector2.right;
		}

		AudioEngine.Instance.PlaySFX(Sounds.Gameplay.JUMPING_BOMB_START, volume: 1f);

		leftTrailParticleSystem.Play();
		rightTrailParticleSystem.Play();

		colliderHere.enabled = true;
		colliderHere.isTrigger = false;

		rigidbodyHere.bodyType = RigidbodyType2D.Dynamic;
		rigidbodyHere.AddTorque(20f, ForceMode2D.Impulse);

		// The direction is normalised, so the impulse size comes from the constant alone.
		Jump(INITIAL_FORCE_POWER * direction.normalized);

		while (!_isExpired && !_isCollided)
		{
			yield return null;
		}
	}

	private IEnumerator ExplosionRoutine()
	{
		if (_jumpSequence != null)
		{
			// Kill(true) completes the pulse, so the scale snaps to one and JumpRoutine resumes to
			// restore the layer and clear the landing flag.
			_jumpSequence.Kill(true);
		}

		appearance.SetActive(false);
		colliderHere.enabled = false;
		colliderHere.isTrigger = true;

		rigidbodyHere.bodyType = RigidbodyType2D.Static;

		explosionParticleSystem.Play();
		leftTrailParticleSystem.Stop();
		rightTrailParticleSystem.Stop();

		AudioEngine.Instance.PlaySFX(Sounds.Gameplay.JUMPING_BOMB_EXPLOSION, volume: 1f);

		while (explosionParticleSystem.IsAlive()) // Wait until particles end
		{
			yield return null;
		}
	}

	private void Jump(Vector2 forceVector)
	{
		StartCoroutine(JumpRoutine(forceVector));
	}

	private IEnumerator JumpRoutine(Vector2 forceVector)
	{
		// The earlier layer is saved for restoring. Bouncer hits are ignored mid-pulse, so a
		// second jump never saves the invulnerable layer.
		var layerBefore = gameObject.layer;
		var layer = LayerMask.NameToLayer(Layers.INVULNERABLE_PROJECTILES);
		gameObject.layer = layer;

		_waitForLanding = true;

		// Velocity is zeroed so the impulse alone sets the new motion.
		rigidbodyHere.velocity = Vector2.zero;
		rigidbodyHere.AddForce(forceVector, ForceMode2D.Impulse);

		// Scale goes from 1 to 3 and back to 1 over INVULNERABLE_TIME.
		_jumpSequence = TweenFactory.GameplaySequence()
					    .Append(transform.DOScale(Vector3.one * 3f, INVULNERABLE_TIME / 2f))
					    .Append(transform.DOScale(Vector3.one, INVULNERABLE_TIME / 2f));

		yield return _jumpSequence.WaitForCompletion();

		gameObject.layer = layerBefore;
		_waitForLanding = false;
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy)
		{
			return;
		}

		var otherObject = collision.gameObject;

		// A cauldron ends the launch in the same way an explosion trigger does.
		if (otherObject.IsPowerUpExplosionTrigger() || otherObject.CompareTag(Tags.CAULDRON))
		{
			_isCollided = true;
		}
		else if (otherObject.IsJumpingBombBouncer())
		{
			if (!_waitForLanding)
			{
				// A bounce keeps the current travel direction with a fixed impulse of 50.
				Jump(BOUNCER_JUMP_FORCE_POWER * rigidbodyHere.velocity.normalized);
			}
		}
	}

	public void OnTriggerEnter2D(Collider2D collision)
	{
		if (!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy)
		{
			return;
		}

		var otherObject = collision.gameObject;

		if (!_waitForLanding && collision.gameObject.CompareTag(Tags.LIFTING_BALLOON))
		{
			var collider = otherObject.GetComponent<LiftingBalloonColliderBehaviour>();
			var liftingBalloonBehaviour = collider.liftingBalloon;
			if (liftingBalloonBehaviour.data != null)
			{
				PowerUpEnteredLiftingBalloonSignal.Dispatch(liftingBalloonBehaviour);
			}
		}
	}
}
}
