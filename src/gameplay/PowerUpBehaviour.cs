/*
 * Base view for power-ups, bound to a PowerUpData and taken from a pool. After the pool calls
 * OnSpawned, Spawn parents the view to a bubble and plays a DOTween sequence that moves it to the
 * bubble's centre and turns it toward the spawn direction. At the sequence's callback time,
 * PowerUpSpawnedOnBubbleSignal is dispatched with that bubble.
 */
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public abstract class PowerUpBehaviour : DataBehaviour<PowerUpData>, INotifiablePooledBehaviour
	{
		private const float SPAWN_DURATION = 0.3f;
		
		public Signal<BubbleBehaviour> PowerUpSpawnedOnBubbleSignal = new Signal<BubbleBehaviour>();
		public Signal<LiftingBalloonBehaviour> PowerUpEnteredLiftingBalloonSignal = new Signal<LiftingBalloonBehaviour>();
		
		public BombBehaviour			BombBehaviour { get; private set; }
		public FirecrackerBehaviour		FirecrackerBehaviour { get; private set; }
		public JumpingBombBehaviour		JumpingBombBehaviour { get; private set; }
		public FireBombBehaviour		FireBombBehaviour { get; private set; }
		public ColorSplashBehaviour		ColorSplashBehaviour { get; private set; }
		public ArrowBehaviour			ArrowBehaviour { get; private set; }
		
		private BubbleBehaviour _targetBubble;
		private Sequence _spawnTween;
		
		#region Setup
		/// <summary>
		/// Position origin starts at the launch point and eases into the bubble's centre (local
		/// zero) over 0.3, signalling at 0.3. Foreground origin starts on the bubble and shrinks
		/// from scale 3 with an overshoot, signalling at 0.2. Any other origin starts no tween and
		/// sends no signal.
		/// </summary>
		public void Spawn(BubbleBehaviour bubbleBehaviour, PowerUpSpawningLocationVO location, PowerUpSpawningOrigin origin)
		{
			_targetBubble = bubbleBehaviour;
			transform.SetParent(bubbleBehaviour.transform);

			if (origin == PowerUpSpawningOrigin.Position)
			{
				transform.position = location.launchPosition;

				_spawnTween = TweenFactory.GameplaySequence()
										  .Insert(0, transform.DOLocalMove(Vector3.zero, SPAWN_DURATION).SetEase(Ease.InSine))
										  .Insert(0, transform.DORotate(new Vector3(0, 0, location.direction.ToAngle()), SPAWN_DURATION))
										  .InsertCallback(SPAWN_DURATION, () => PowerUpSpawnedOnBubble())
										  .SetAutoKill(true);
			}
			else if(origin == PowerUpSpawningOrigin.Foreground)
			{
				transform.position = bubbleBehaviour.transform.position;

				_spawnTween = TweenFactory.GameplaySequence()
										  .Insert(0, transform.DOScale(3, SPAWN_DURATION).From().SetEase(Ease.OutBack))
										  .Insert(0, transform.DOLocalMove(Vector3.zero, SPAWN_DURATION))
										  .Insert(0, transform.DORotate(new Vector3(0, 0, location.direction.ToAngle()), SPAWN_DURATION))
										  .InsertCallback(SPAWN_DURATION - 0.1f, () => PowerUpSpawnedOnBubble())
										  .SetAutoKill(true);
			}
		}

		public void OnSpawned()
		{
			// Each as-cast gives null unless this object is of that type, so callers can test
			// these properties to learn which kind of power-up this is.
			BombBehaviour			= this as BombBehaviour;
			FirecrackerBehaviour	= this as FirecrackerBehaviour;
			JumpingBombBehaviour	= this as JumpingBombBehaviour;
			FireBombBehaviour		= this as FireBombBehaviour;
            ColorSplashBehaviour    = this as ColorSplashBehaviour;
            ArrowBehaviour          = this as ArrowBehaviour;

			// Subclasses run their own reset here, after the typed properties are set.
			OnSpawnedFromPool();
		}

		protected abstract void OnSpawnedFromPool();
		#endregion

		private void PowerUpSpawnedOnBubble()
		{
			PowerUpSpawnedOnBubbleSignal.Dispatch(_targetBubble);
		}

		public void CancelSpawnAnimation()
		{
			// Complete(true) jumps to the end and fires the sequence's callbacks, so the bubble
			// signal is still dispatched.
			if (_spawnTween != null) _spawnTween.Complete(true);
		}
	}
}
