/*
 * Animates the pigeon ship on the city map with DOTween sequences. An idle shake loops from Start.
 * FlyToMonumentSequence, PickUpMonumentSequence and FlyAwaySequence each return a sequence for the
 * caller to combine or play. They share the ship transform, so the pick-up sequence's relative
 * lift and the fly-away sequence's start point both depend on where the previous sequence left the
 * ship. Flight sounds start in OnStart and fade out in OnComplete.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
	public class PigeonShip : MonoBehaviour
	{
		public Transform pigeonShipRenderer;
		public SpriteRenderer feetSpriteRenderer;
		public Transform shadowTransform;
		public Transform panel0Transform;
		public Transform panel1Transform;

		public Sprite feetClosed;

		/// <summary>
		/// Units per second, so flight time scales with distance: a distance of 14 gives a 2 second
		/// flight.
		/// </summary>
		const float FLYING_SPEED = 7.0f;

		protected void Start()
		{
			// SetLoops(-1) repeats the one-second shake of the hull and both panels forever.
			TweenFactory.CityMapSequence ()
				.SetLoops (-1)
				.Insert (0, pigeonShipRenderer.transform.DOShakePosition (1, new Vector3 (0.04f, 0.04f), 10, 90, false, false))
				.Insert (0, pigeonShipRenderer.transform.DOShakeScale (1, new Vector3 (0.003f, 0.005f), 10, 90, false))

				.Insert (0, panel0Transform.DOShakePosition (1, new Vector3 (0.04f, 0.08f), 10, 90, false, false))
				.Insert (0, panel0Transform.DOShakeRotation (1, new Vector3 (14, 14, 1.3f), 10, 90, false))

				.Insert (0, panel1Transform.DOShakePosition (1, new Vector3 (0.06f, 0.06f), 10, 90, false, false))
				.Insert (0, panel1Transform.DOShakeRotation (1, new Vector3 (13, 13, 1.2f), 10, 90, false));
		}

		public Sequence FlyToMonumentSequence(Vector3 fromPostion, Vector3 toPosition)
		{
			var flyToMapDistance = Vector3.Distance (fromPostion, toPosition);
			var flyToMapTime = flyToMapDistance / FLYING_SPEED;

			return TweenFactory.CityMapSequence ()

				.OnStart(() => { 
					AudioEngine.Instance.PlaySFX(Sounds.City.PIGEON_MOTHERSHIP_FLYING); 

					// Turns the ship 180 degrees about the Y axis when the flight goes toward
					// smaller x, so it faces its direction of travel.
					if (fromPostion.x > toPosition.x) {
						transform.Rotate (new Vector3(0.0f, 180.0f, 0.0f));
					}

					// The start position is applied when the sequence begins rather than when it
					// is built, so the ship does not jump if the sequence is queued behind others.
					transform.position = fromPostion;
				})
				.Insert(0, transform.DOMove(toPosition, flyToMapTime).SetEase(Ease.OutSine))

				.Insert(0, shadowTransform.DOLocalMove(new Vector3(0.3f, -5.5f), 1.5f))
				.Insert(0, shadowTransform.DOScale(4.2f, 1.5f))

				.OnComplete(() => { AudioEngine.Instance.StopSFXWithFadeOut(Sounds.City.PIGEON_MOTHERSHIP_FLYING, 0.1f); });
		}

		public Sequence PickUpMonumentSequence(PigeonShipMonument monument, Transform cameraTransform)
		{
			return TweenFactory.CityMapSequence ()
				.OnStart(() => { AudioEngine.Instance.PlaySFX(Sounds.City.PIGEON_MOTHERSHIP_CLAWS_OUT); })

				.Insert(0, feetSpriteRenderer.transform.DOLocalMoveY(-2.9f, 1.0f))

				.InsertCallback(1.23f, () => {
					feetSpriteRenderer.sprite = feetClosed;
					monument.transform.SetParent (feetSpriteRenderer.transform);
				})

				.InsertCallback(1.4f, () => {
					monument.monumentParticleSystem.Play (true);
					// The camera shake runs as its own sequence, so it does not add to the
					// duration of the returned sequence.
					TweenFactory.CityMapSequence()
						.Append(cameraTransform.DOShakePosition(0.7f, 0.2f, 40, 90, false, true));
				})
				.InsertCallback (1.4f, () => { AudioEngine.Instance.PlaySFX(Sounds.City.PIGEON_MOTHERSHIP_LIFTING); })
				.Insert(1.4f, transform.DOLocalMoveY(0.54f, 0.3f).SetRelative(true))
				.Insert(1.7f, transform.DOLocalMoveY(1.35f, 2.0f).SetRelative(true))


				.Insert(1.4f, feetSpriteRenderer.transform.DOLocalMoveY(-3.44f, 0.3f))
				.Insert(1.7f, feetSpriteRenderer.transform.DOLocalMoveY(-2.43f, 0.23f))

				.Insert(1.93f, feetSpriteRenderer.transform.DOLocalMoveY(-2.8f, 0.07f))

				.OnComplete(() => { AudioEngine.Instance.StopSFXWithFadeOut(Sounds.City.PIGEON_MOTHERSHIP_CLAWS_OUT, 0.1f); });
		}

		public Sequence FlyAwaySequence(Vector3 toPosition)
		{
			// Distance is measured from the ship's position at build time, not at play time.
			var flyToMapDistance = Vector3.Distance (transform.position, toPosition);
			var flyToMapTime = flyToMapDistance / FLYING_SPEED;

			// The scale and shadow tweens last at most 3 seconds and end together with the move.
			// With a 5 s flight they start at 2 s and run for 3 s. With a 2 s flight they start at
			// 0 s and run for 2 s.
			var flyAwayFlyDelay = Mathf.Max (0.0f, flyToMapTime - 3.0f);
			var flyAwayFlyTime = Mathf.Min (flyToMapTime, 3.0f);

			return TweenFactory.CityMapSequence ()
				.OnStart(() => { AudioEngine.Instance.PlaySFX(Sounds.City.PIGEON_MOTHERSHIP_FLYING); })

				.Insert(0, transform.DOMove(toPosition, flyToMapTime).SetEase(Ease.InSine))

				.Insert(flyAwayFlyDelay, transform.DOScale(2.0f, flyAwayFlyTime))
				.Insert(flyAwayFlyDelay, shadowTransform.DOLocalMove(new Vector3(3.3f, -3.3f), flyAwayFlyTime))
				.Insert(flyAwayFlyDelay, shadowTransform.DOScale(0.8f, flyAwayFlyTime).SetEase(Ease.InSine))

				.OnComplete(() => { AudioEngine.Instance.StopSFXWithFadeOut(Sounds.City.PIGEON_MOTHERSHIP_FLYING, 0.1f); });
		}
	}
}
