/*
 * Runs one geyser. Configure sizes the frame, bouncer, force sprite, propellers and wind mesh from
 * a width and the attached data's length, then leaves the geyser off. TurnOn opens a trigger area,
 * and rigidbodies entering it are collected; each ApplyForce call pushes every collected body that
 * is still active along the geyser's up axis. TurnOff collapses the area, forgets all bodies and
 * stops the visuals. PlayDestroyAnimation is a coroutine that scatters the frame and propellers
 * and finishes when their tween sequence completes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class GeyserBehaviour : DataBehaviour<GeyserData>, ICullableBehaviour
	{
		public SpriteRenderer leftFrame;
		public SpriteRenderer rightFrame;
		public SpriteRenderer topFrame;
		public SpriteRenderer bottomFrame;
		public GeyserPropellerBehaviour propeller;
		public BoxCollider2D bouncerCollider;
		public SpriteRenderer force;
		public GeyserWindBehaviour geyserWindBehaviour;
		public Rigidbody2D rigidbody2d;
		public ColliderEventsReporter blastAreaColliderEventsReporter;

		/// <summary>
		/// Added with the default force mode on each ApplyForce call, so the push acts as a
		/// continuous force rather than an impulse.
		/// </summary>
		private const float FORCE_POWER = 200f;

		private float _width;
		/// <summary>
		/// Bodies inside the blast area; entries can go stale when a body is destroyed or
		/// deactivated, and ApplyForce prunes them.
		/// </summary>
		private readonly List<Rigidbody2D> _affectedObjects = new List<Rigidbody2D>();
		private readonly List<GeyserPropellerBehaviour> _propellers = new List<GeyserPropellerBehaviour>();

		public void Configure(float width)
		{
			_width = width;
			_propellers.Add(propeller);

			leftFrame.transform.localPosition = new Vector3(-width / 2f, leftFrame.transform.localPosition.y);
			rightFrame.transform.localPosition = new Vector3(width / 2f, rightFrame.transform.localPosition.y);

			bottomFrame.transform.localScale = new Vector3(width / 2f, 1, 1);
			topFrame.transform.localScale = new Vector3(width / 2f, 1, 1);

			force.transform.localScale = new Vector3(width / 2f, 1, 1);

			bouncerCollider.size = new Vector2(width, 1);

			// One propeller per 1.5 units after a 0.5 allowance; for example width 5 gives
			// floor(4.5 / 1.5) = 3. The prefab's own propeller counts as the first, so a count of
			// 0 or 1 leaves it alone where it is.
			int propellerCount = Mathf.FloorToInt((width - .5f) / 1.5f);
			if (propellerCount > 1)
			{
				for (int i = 1; i < propellerCount; i++)
				{
					GeyserPropellerBehaviour newPropeller = Instantiate(propeller, propeller.transform.parent);
					_propellers.Add(newPropeller);
				}

				// Splits the width into equal slots and centres a propeller in each; width 5 with
				// 3 propellers gives spacing 1.667 and x = -1.667, 0, 1.667.
				float spacing = width / _propellers.Count;
				for (int i = 0; i < _propellers.Count; i++)
				{
					GeyserPropellerBehaviour propellerBehaviour = _propellers[i];
					propellerBehaviour.transform.localPosition = new Vector3((-width + spacing) / 2 + (i * spacing),
						propellerBehaviour.transform.localPosition.y);
				}
			}

			// Reads data.length, so the data must be attached before Configure runs.
			geyserWindBehaviour.CreateMesh(_width, data.length);

			TurnOff();
		}

		public void TurnOn()
		{
			blastAreaColliderEventsReporter.enabled = true;
			// TurnOff collapses this area to zero scale, so its trigger only reaches bodies while
			// the geyser is on.
			blastAreaColliderEventsReporter.transform.localScale = new Vector3(_width / 2f, data.length / 2f, 1f);

			for (int i = 0; i < _propellers.Count; i++)
			{
				_propellers[i].TurnOn();
			}

			geyserWindBehaviour.TurnOn();
		}

		public void TurnOff()
		{
			blastAreaColliderEventsReporter.enabled = false;
			blastAreaColliderEventsReporter.transform.localScale = Vector3.zero;
			// Forgets every body, so after a later TurnOn only bodies reported by new trigger
			// enters are pushed.
			_affectedObjects.Clear();

			for (int i = 0; i < _propellers.Count; i++)
			{
				_propellers[i].TurnOff();
			}

			geyserWindBehaviour.TurnOff();
		}

		public void ApplyForce()
		{
			// Walks backwards so that RemoveAt on a destroyed or inactive body does not shift the
			// entries still to visit.
			for (int i = _affectedObjects.Count - 1; i >= 0; i--)
			{
				var affectedObject = _affectedObjects[i];

				if (affectedObject != null && affectedObject.gameObject.activeInHierarchy)
				{
					// Uses the geyser's world up, so a rotated geyser blows along its own axis.
					Vector3 up = transform.up;
					affectedObject.AddForce(up * FORCE_POWER);
				}
				else
				{
					_affectedObjects.RemoveAt(i);
				}
			}
		}

		public void SetNotSimulated()
		{
			rigidbody2d.simulated = false;
		}

		/// <summary>
		/// Both this method and SetFullSimulated only switch simulation on; neither changes the
		/// body type.
		/// </summary>
		public void SetStaticSimulated()
		{
			rigidbody2d.simulated = true;
		}

		public void SetFullSimulated()
		{
			rigidbody2d.simulated = true;
		}

		public IEnumerator PlayDestroyAnimation()
		{
			const float animationTime = 1f;
			const Ease easing = Ease.Flash;
			// Each frame piece fades, drops a random 3 to 9 units from where it is and turns up to
			// 50 degrees either way. Join makes all the tweens run in parallel over the same
			// second.
			var sequence = TweenFactory.GameplaySequence()
				.Join(leftFrame.DOFade(0, animationTime).SetEase(easing))
				.Join(leftFrame.transform.DOMoveY(-3 - 6 * Random.value, animationTime).SetRelative().SetEase(easing))
				.Join(leftFrame.transform.DORotate(new Vector3(0f, 0f, Random.Range(-50f, 50f)), animationTime)
					.SetRelative().SetEase(easing))
				.Join(rightFrame.DOFade(0, animationTime).SetEase(easing))
				.Join(rightFrame.transform.DOMoveY(-3 - 6 * Random.value, animationTime).SetRelative().SetEase(easing))
				.Join(rightFrame.transform.DORotate(new Vector3(0f, 0f, Random.Range(-50f, 50f)), animationTime)
					.SetRelative().SetEase(easing))
				.Join(bottomFrame.DOFade(0, animationTime).SetEase(easing))
				.Join(bottomFrame.transform.DOMoveY(-3 - 6 * Random.value, animationTime).SetRelative().SetEase(easing))
				.Join(bottomFrame.transform.DORotate(new Vector3(0f, 0f, Random.Range(-50f, 50f)), animationTime)
					.SetRelative().SetEase(easing))
				.Join(topFrame.DOFade(0, animationTime).SetEase(easing))
				.Join(topFrame.transform.DOMoveY(-3 - 6 * Random.value, animationTime).SetRelative().SetEase(easing))
				.Join(topFrame.transform.DORotate(new Vector3(0f, 0f, Random.Range(-50f, 50f)), animationTime)
					.SetRelative().SetEase(easing));

			foreach (var geyserPropellerBehaviour in _propellers)
			{
				// Propeller sequences are joined as well, so WaitForCompletion waits for the
				// longest of them.
				sequence.Join(geyserPropellerBehaviour.CreateDestroySequence());
			}

			yield return sequence.WaitForCompletion();
		}

		[UsedImplicitly]
		protected void OnEnable()
		{
			// The area starts disabled and collapsed, so nothing is collected before TurnOn.
			// Listeners are paired with their removal in OnDisable, so enabling again does not
			// subscribe twice.
			blastAreaColliderEventsReporter.enabled = false;
			blastAreaColliderEventsReporter.transform.localScale = Vector3.zero;

			blastAreaColliderEventsReporter.triggerEnterSignal.AddListener(HandleBlastAreaEnter);
			blastAreaColliderEventsReporter.triggerExitSignal.AddListener(HandleBlastAreaExit);
		}

		[UsedImplicitly]
		protected void OnDisable()
		{
			blastAreaColliderEventsReporter.triggerEnterSignal.RemoveListener(HandleBlastAreaEnter);
			blastAreaColliderEventsReporter.triggerExitSignal.RemoveListener(HandleBlastAreaExit);
		}

		private void HandleBlastAreaEnter(Collider2D collider2d)
		{
			// Events for inactive objects, or events arriving while this geyser is inactive, are
			// ignored.
			if (!collider2d.gameObject.activeInHierarchy || !gameObject.activeInHierarchy) return;

			if (collider2d.gameObject.IsAffectedByGeyser())
			{
				var attachedRigidbody = collider2d.attachedRigidbody;
				// Entries are keyed by attached rigidbody, so a body with several colliders is
				// added once, and colliders with no rigidbody are skipped.
				if (attachedRigidbody && !_affectedObjects.Contains(attachedRigidbody))
				{
					bool shouldAdd = true;

					if (collider2d.CompareTag(Tags.BUBBLE))
					{
						var bubbleBehaviour = collider2d.GetComponent<BubbleBehaviour>();
						// Bubbles already in the Shot state are left out; a bubble-tagged collider
						// without a BubbleBehaviour is still added.
						shouldAdd = !bubbleBehaviour ||
						            bubbleBehaviour.data.state != BubbleState.Shot;
					}

					if (shouldAdd)
					{
						_affectedObjects.Add(attachedRigidbody);
					}
				}
			}
		}

		private void HandleBlastAreaExit(Collider2D collider2d)
		{
			if (!collider2d.gameObject.activeInHierarchy || !gameObject.activeInHierarchy) return;

			var attachedRigidbody = collider2d.attachedRigidbody;
			if (attachedRigidbody)
			{
				// Removing a body that was never added, such as a shot bubble, does nothing.
				_affectedObjects.Remove(collider2d.attachedRigidbody);
			}
		}
	}
}
