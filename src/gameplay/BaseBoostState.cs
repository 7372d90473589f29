/*
 * Base state for a gameplay boost. On start it runs the boost routine when the player owns the
 * boost, the tutorial grants unlimited use of this type, or a timed booster reward is active;
 * otherwise it pauses the game and shows the boost shop. The boost routine hides the cannon,
 * listens for boost button presses and waits until Complete clears the running flag, then switches
 * straight to another boost's state or pops back. Subclasses call Activate once the boost is
 * committed, which stops button presses from cancelling it, and CountBoostAsUsed to charge the
 * right source. The cannon stays hidden between boost states and reappears only when leaving to a
 * non-boost state.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public abstract class BaseBoostState : InGameState
	{
		[Inject] protected GameStatisticsModel _gameStatisticsModel;
		[Inject] protected ICoroutineRunner _coroutineRunner;
		[Inject] protected CommandFactory _commandFactory;
		[Inject] protected GameplayUISignals _gameplayUISignals;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected ICannonEngine _cannonEngine;
		[Inject] protected GameplayTutorialsModel _gameplayTutorialModel;
		[Inject] protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;
		
		/// <summary>
		/// Loop condition for BoostRoutine; set when the routine starts and cleared by Complete.
		/// </summary>
		private bool _isRunning;
		/// <summary>
		/// Once true, boost button presses are ignored and CountBoostAsUsed logs no error.
		/// </summary>
		private bool _isActivated;
		/// <summary>
		/// True when entered from another boost state, whose cannon hide is still in effect.
		/// </summary>
		private bool _isCannonAlreadyHidden;
		/// <summary>
		/// Boost requested by the button before activation; None means pop the state instead of
		/// switching.
		/// </summary>
		private BoostType _nextRequestedBoostType;
		
		protected bool IsBoostRoutineStarted { get; private set; }

		protected abstract BoostType BoostType { get; }

		protected override void HandleStart(State previousState)
		{
			_isCannonAlreadyHidden = previousState is BaseBoostState;
			
			var boostsAmount = _userDataModel.GetInventory().GetBoostAmount(BoostType);
			bool hasBoostForUking = _gameplayTutorialModel.unlimitedBoostType == BoostType;
			bool isRewardActive = _timedRewardsGameplaySnapshotModel.HasActiveBoosterReward(BoostType);
			// Any one of the three sources is enough to run the boost without visiting the shop.
			if (boostsAmount > 0 || hasBoostForUking || isRewardActive)
			{
				_coroutineRunner.StartRoutine(BoostRoutine());
			}
			else
			{
				_coroutineRunner.StartRoutine(PurchaseRoutine());
			}
			
			base.HandleStart(previousState);
		}

		protected override void HandleEnd(State nextState)
		{
			base.HandleEnd(nextState);

			// Moving to another boost state leaves the cannon hidden so it does not slide in and
			// out between boosts.
			if (!(nextState is BaseBoostState))
			{
				ShowCannon();
			}
		}

		protected void Activate()
		{
			_isActivated = true;
			SetEndStateBlock(true);
		}

		protected void Complete()
		{
			_isRunning = false;
		}

		protected void CountBoostAsUsed()
		{
			// The error is only logged; the boost is still counted and charged.
			if (!_isActivated)
			{
				SBDebug.LogError("Boost was not activated before counted as used", BoostType.ToString());
			}

			var hasBoostForUking = _gameplayTutorialModel.unlimitedBoostType == BoostType;
			bool hasBoostFromCoffeeBreak = _timedRewardsGameplaySnapshotModel.HasActiveBoosterReward(BoostType);
			// Statistics record a free boost only for a timed reward outside tutorial unlimited
			// use; tutorial use is counted as a regular boost.
			if (hasBoostFromCoffeeBreak && !hasBoostForUking)
			{
				bool hasCoffeeRush = CoffeeRushQueries.HasCoffeeRush(_userDataModel.GetProgress().GetCoffeeRushProgress());
				GameStatistics.FreeBoostOrigin freeBoostOrigin = hasCoffeeRush ? GameStatistics.FreeBoostOrigin.CoffeeRush : GameStatistics.FreeBoostOrigin.CoffeeBreak;
				_gameStatisticsModel.statistics.boostStatistics.AddUsedFreeBoost(BoostType, freeBoostOrigin);
			}
			else
			{
				_gameStatisticsModel.statistics.boostStatistics.AddUsedBoost(BoostType);
			}

			_gameplayTutorialModel.consecutiveShotsWithoutBoostUsage = 0;

			// Charging: tutorial unlimited use costs nothing, an active timed reward consumes that
			// reward, otherwise one boost is deducted from the inventory.
			if (!hasBoostForUking)
			{
				if (hasBoostFromCoffeeBreak)
				{
					var rewardType = TimedRewardTypeHelper.GetRewardTypeForBooster(BoostType);
					_gameplayNoAllocCommands.UseTimedRewardCommand.Execute(rewardType);
				}
				else
				{
					_commandFactory.Get<DeductBoostCommand>().Setup(BoostType).Execute();
				}
			}

			_gameplayNoAllocCommands.TrackUseBoostCommand.Execute(BoostType);
		}

		protected virtual void HandleBoostRoutineStart()
		{
			IsBoostRoutineStarted = true;
		}

		private void HandleBoostButton(BoostType boostType)
		{
			if (!_isActivated)
			{
				// Pressing this boost's own button cancels it (None leads to PopState); pressing
				// another boost's button switches to it.
				_nextRequestedBoostType = boostType != BoostType
					? boostType                 // remembers switching to another boost
					: BoostType.None;
				
				Complete();
			}
		}
		
		#region routines

		private IEnumerator BoostRoutine()
		{
			_isRunning = true;

			if (!_isCannonAlreadyHidden)
				HideCannon();

			HandleBoostRoutineStart();

			// The listener is added only for the routine's lifetime and removed right after the
			// wait loop ends.
			_gameplayUISignals.fromUI.boostButtonPressed.AddListener(HandleBoostButton);
			_gameplayUISignals.toUI.setBoostButtonActiveMode.Dispatch(BoostType, true);
			while (_isRunning)
			{
				yield return null;
			}

			_gameplayUISignals.toUI.setBoostButtonActiveMode.Dispatch(BoostType, false);
			_gameplayUISignals.fromUI.boostButtonPressed.RemoveListener(HandleBoostButton);

			if (_nextRequestedBoostType != BoostType.None)
			{
				ChangeState(GetStateForBoost(_nextRequestedBoostType));
			}
			else
			{
				PopState();
			}
		}

		private void HideCannon()
		{
			_cannonEngine.Hide();
		}

		private void ShowCannon()
		{
			_gameplayNoAllocCommands.PlaySoundCommand.Execute(Sounds.Gameplay.CANNON_SLIDE_IN, true);
			_cannonEngine.Show();
		}

		private IEnumerator PurchaseRoutine()
		{
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

			var dialogCommand = _commandFactory.Get<ShowModalDialogCommand<BoostShopDialogRoot, BoostShopDialogRoot.UserAction>>();
			// The routine waits here until the shop dialog closes, with game logic paused for that
			// time.
			yield return dialogCommand.ExecuteAsync((root) => root.SetupWithNewTrackingFlow(BoostType, true, "game", default(city.TierPath)));
			_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);

			var boostAmount = _userDataModel.GetInventory().GetBoostAmount(BoostType);
			// Both a Buy action and a positive amount are required; a Buy that still leaves zero
			// boosts pops the state.
			if (dialogCommand.UserAction == BoostShopDialogRoot.UserAction.Buy && boostAmount > 0)
			{
				yield return _coroutineRunner.StartRoutine(BoostRoutine());
			}
			else
			{
				PopState();
			}
		}

		#endregion

		#region services

		private static BaseBoostState GetStateForBoost(BoostType boostType)
		{
			// Unknown types fall back to RemoveHinge, so BoostType.None yields a RemoveHinge state
			// and the mismatch error below.
			BaseBoostState foundState = (boostType) switch
			{
				BoostType.RemoveHinge => new RemoveHingeBoostState(),
				BoostType.Fireball => new FireballBoostState(),
				BoostType.BombRush => new BombRushBoostState(),
				_ => new RemoveHingeBoostState()
			};

			if (foundState.BoostType != boostType)
			{
				SBDebug.LogError("Boost state does not match requested type",
					"state type = " + foundState.BoostType + "; requested type = " + boostType);
			}
			
			return foundState;
		}

		#endregion
	}
}
