using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// The player aims and shoots. A boost button starts that boost on top of this state; the
	/// level ends when the objective is met or the shots run out. The cannon takes input only while this state runs and no shot is in
	/// flight.
	/// </summary>
	public class ShootingState : InGameState
	{
		[Inject] protected GameplayUISignals _gameplayUISignals;
		[Inject] protected GameplayStateModel _gameplayStateModel;
		[Inject] protected ObjectivesModel _objectivesModel;
		[Inject] protected CannonModel _cannonModel;
		[Inject] protected ICannonEngine _cannonEngine;

		private bool _isShotInProgress;

		protected override void HandleStart(State previousState)
		{
			base.HandleStart(previousState);
			_isShotInProgress = _gameplayStateModel.activeShotBubble != null;
			_cannonEngine.UpdateLock(_isShotInProgress);

			_gameplayUISignals.fromUI.boostButtonPressed.AddListener(HandleBoostButtonPressed);
			_gameplayUISignals.fromUI.beatLevel.AddListener(HandleBeatLevel);
			_gameplayUISignals.fromUI.loseLevel.AddListener(HandleLoseLevel);

			// A boost may have met the objective, or bought shots may have run out, before this
			// state came back.
			CheckForLevelEnd();
		}

		protected override void HandleEnd(State nextState)
		{
			_gameplayUISignals.fromUI.boostButtonPressed.RemoveListener(HandleBoostButtonPressed);
			_gameplayUISignals.fromUI.beatLevel.RemoveListener(HandleBeatLevel);
			_gameplayUISignals.fromUI.loseLevel.RemoveListener(HandleLoseLevel);
			_cannonEngine.UpdateLock(true);
			base.HandleEnd(nextState);
		}

		/// <summary>
		/// A shot is in progress from the state change that shows its bubble in flight until the
		/// one that no longer does (BubblesController finishes the shot on that change).
		/// </summary>
		protected override void OnGameplayStateChanged()
		{
			if (_gameplayStateModel.activeShotBubble != null)
			{
				_isShotInProgress = true;
				_cannonEngine.UpdateLock(true);
			}
			else if (_isShotInProgress)
			{
				_isShotInProgress = false;
				_cannonEngine.UpdateLock(false);
			}

			base.OnGameplayStateChanged();
		}

		/// <summary>
		/// Boosts start only between shots.
		/// </summary>
		private void HandleBoostButtonPressed(BoostType boostType)
		{
			if (_isShotInProgress || _gameplayStateModel.activeShotBubble != null)
			{
				return;
			}

			switch (boostType)
			{
				case BoostType.RemoveHinge:
					PushState(new RemoveHingeBoostState());
					break;
				case BoostType.Fireball:
					PushState(new FireballBoostState());
					break;
				case BoostType.BombRush:
					PushState(new BombRushBoostState());
					break;
			}
		}

		private void HandleBeatLevel()
		{
			_objectivesModel.progress = _objectivesModel.goal;
			CheckForLevelEnd();
		}

		private void HandleLoseLevel()
		{
			_cannonModel.shotsLeft = 0;
			CheckForLevelEnd();
		}
	}
}
