/*
 * Shows the fireball cannon and forwards drag, tap and frame updates to it while the player aims.
 * The first shoot request activates the boost, stops the forwarding, subscribes to the
 * projectile's touch and explosion signals, fires, and starts a coroutine. The touch handlers burn
 * what the fireball hits, and the coroutine waits for the explosion flag before it counts the
 * boost as used and completes. HandleEnd undoes whichever subscriptions the boost routine made,
 * sharing the _isShot flag with the shoot handler.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The fireball boost: the fireball cannon takes over the aiming; its shot burns through every
	/// grid node, balloon and breakable bouncer it touches, and the boost ends when the fireball
	/// has exploded.
	/// </summary>
	public class FireballBoostState : BaseBoostState
	{
		[Inject] protected IFireballCannonEngine _fireballCannonEngine;
		[Inject] protected IFireballProjectileEngine _fireballProjectileEngine;
		[Inject] protected IGameplayInputEngine _gameplayInputEngine;
		[Inject] protected IUpdateEngine _updateEngine;
		[Inject] protected GameplayEngines _gameplayEngines;

		/// <summary>
		/// Set by the first shoot request and not cleared within this class; later requests return
		/// early, and HandleEnd reads it to decide whether the cannon still needs hiding.
		/// </summary>
		private bool _isShot;
		/// <summary>
		/// Written by the explosion handler and polled each frame by WaitForExplosionRoutine.
		/// </summary>
		private bool _hasExploded;

		protected override BoostType BoostType { get { return BoostType.Fireball; } }

		protected override void HandleBoostRoutineStart()
		{
			base.HandleBoostRoutineStart();

			// From here until a shot or the end of the state, all pointer input and frame time go
			// to the cannon, which turns them into aiming and a shoot request.
			_fireballCannonEngine.Show();
			_fireballCannonEngine.RequestShootFireball.AddListener(HandleRequestShootFireball);
			_gameplayInputEngine.DragSignal.AddListener(HandleDrag);
			_gameplayInputEngine.TapSignal.AddListener(HandleTap);
			_updateEngine.UpdateSignal.AddListener(HandleUpdate);
		}

		protected override void HandleEnd(State nextState)
		{
			base.HandleEnd(nextState);

			// Listeners exist only once the boost routine started; a declined purchase never
			// showed the fireball cannon.
			if (IsBoostRoutineStarted)
			{
				// The projectile listeners are removed here as well, so a state that ends before
				// the explosion gets no further touch events.
				RemoveInputListeners();
				_fireballProjectileEngine.FireballTouchedGridNode.RemoveListener(HandleFireballTouchedGridNode);
				_fireballProjectileEngine.FireballTouchedLiftingBalloon.RemoveListener(HandleFireballTouchedLiftingBalloon);
				_fireballProjectileEngine.FireballTouchedBreakableBouncer.RemoveListener(HandleFireballTouchedBreakableBouncer);
				_fireballProjectileEngine.FireballIsExploding.RemoveListener(HandleFireballIsExploding);
				// After a shot the cannon was sent Shoot instead, so it is not hidden here.
				if (!_isShot)
				{
					_fireballCannonEngine.Hide();
				}
			}
		}

		private void RemoveInputListeners()
		{
			_fireballCannonEngine.RequestShootFireball.RemoveListener(HandleRequestShootFireball);
			_gameplayInputEngine.DragSignal.RemoveListener(HandleDrag);
			_gameplayInputEngine.TapSignal.RemoveListener(HandleTap);
			_updateEngine.UpdateSignal.RemoveListener(HandleUpdate);
		}

		private void HandleDrag(Vector2 position, GameplayInputEngine.DragInputState state)
		{
			_fireballCannonEngine.HandleDragInput(position, state);
		}

		private void HandleTap(Vector2 position)
		{
			_fireballCannonEngine.HandleTapInput(position);
		}

		private void HandleUpdate(float dt)
		{
			_fireballCannonEngine.HandleUpdate(dt);
		}

		/// <summary>
		/// One fireball per boost: once it is fired the boost can no longer be cancelled.
		/// </summary>
		private void HandleRequestShootFireball(FireballCannonEngine.ShootFireballVO shootFireballVO)
		{
			if (_isShot)
			{
				return;
			}

			// The flag is set first, so a request that arrives during the steps below is ignored.
			_isShot = true;
			Activate();
			RemoveInputListeners();

			// These listeners are added before LaunchFireball, so every touch reported from the
			// launch onward reaches the handlers.
			_fireballProjectileEngine.FireballTouchedGridNode.AddListener(HandleFireballTouchedGridNode);
			_fireballProjectileEngine.FireballTouchedLiftingBalloon.AddListener(HandleFireballTouchedLiftingBalloon);
			_fireballProjectileEngine.FireballTouchedBreakableBouncer.AddListener(HandleFireballTouchedBreakableBouncer);
			_fireballProjectileEngine.FireballIsExploding.AddListener(HandleFireballIsExploding);

			_fireballCannonEngine.Shoot();
			_fireballProjectileEngine.LaunchFireball(shootFireballVO.startPosition, shootFireballVO.angle);
			_coroutineRunner.StartRoutine(WaitForExplosionRoutine());
		}

		private void HandleFireballTouchedGridNode(GridNodeData gridNode)
		{
			// The Begin and End commands bracket the grid change caused by the fire hit.
			_gameplayNoAllocCommands.BeginGameplayStateChangeCommand.Execute();
			_gameplayNoAllocCommands.FireHitsGridNodeCommand.Execute(gridNode, GridNodesExplosionReason.FireballBoost);
			_gameplayNoAllocCommands.EndGameplayStateChangeCommand.Execute();
		}

		private void HandleFireballTouchedLiftingBalloon(LiftingBalloonData liftingBalloon)
		{
			_gameplayNoAllocCommands.DestroyLiftingBalloonCommand.Execute(liftingBalloon);
		}

		private void HandleFireballTouchedBreakableBouncer(BreakableBouncerData breakableBouncer)
		{
			// The engine reference can be null; a touched bouncer is then left as it is.
			if (_gameplayEngines.breakableBouncersEngine != null)
			{
				_gameplayEngines.breakableBouncersEngine.MeltBouncer(breakableBouncer);
			}
		}

		private void HandleFireballIsExploding(Vector2 position)
		{
			_hasExploded = true;
		}

		/// <summary>
		/// The boost counts as used, and the achievement unlocks, once the fireball is gone.
		/// </summary>
		private IEnumerator WaitForExplosionRoutine()
		{
			// Checks the flag once per frame, so completion can come up to one frame after the
			// explosion signal.
			while (!_hasExploded)
			{
				yield return null;
			}

			// Counting the use and unlocking the achievement both happen before Complete ends the
			// boost.
			CountBoostAsUsed();
			_gameplayNoAllocCommands.UnlockFireballAchievementCommand.Execute();
			Complete();
		}
	}
}
