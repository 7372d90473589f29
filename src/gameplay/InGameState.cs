using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Base of the states the player plays in (shooting and the boosts). While one runs, it ends
	/// the level once the board has settled with the objective met or no shot left, unless a
	/// running action blocks the end (SetEndStateBlock).
	/// </summary>
	public abstract class InGameState : State
	{
		[Inject] protected GameplaySignals _gameplaySignals;
		[Inject] private GameplayStateModel _boardStateModel;
		[Inject] private ObjectivesModel _levelObjectivesModel;
		[Inject] private CannonModel _levelCannonModel;

		private bool _isEndStateBlocked;

		protected override void HandleStart(State previousState)
		{
			_isEndStateBlocked = false;
			_gameplaySignals.gameplayStateChangedSignal.AddListener(OnGameplayStateChanged);
			_gameplaySignals.objectiveStateChangedSignal.AddListener(HandleObjectiveStateChanged);
		}

		protected override void HandleEnd(State nextState)
		{
			_gameplaySignals.gameplayStateChangedSignal.RemoveListener(OnGameplayStateChanged);
			_gameplaySignals.objectiveStateChangedSignal.RemoveListener(HandleObjectiveStateChanged);
		}

		/// <summary>
		/// While blocked, the level does not end; lifting the block checks again at once.
		/// </summary>
		protected void SetEndStateBlock(bool isBlocked)
		{
			_isEndStateBlocked = isBlocked;
			if (!isBlocked)
			{
				CheckForLevelEnd();
			}
		}

		protected virtual void OnGameplayStateChanged()
		{
			CheckForLevelEnd();
		}

		private void HandleObjectiveStateChanged()
		{
			CheckForLevelEnd();
		}

		/// <summary>
		/// Nothing ends while a shot bubble is still flying or the board is being changed.
		/// </summary>
		protected void CheckForLevelEnd()
		{
			if (_isEndStateBlocked || _boardStateModel.activeShotBubble != null || _boardStateModel.lockCount > 0)
			{
				return;
			}

			if (_levelObjectivesModel.IsComplete || _levelCannonModel.IsOutOfShots)
			{
				ChangeState(new EndState());
			}
		}
	}
}
