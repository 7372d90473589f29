/*
 * Finishes at once when the state is clean and nothing is falling; otherwise polls a flag that the
 * state-changed handler sets once no timeoutables are falling, then unsubscribes.
 */
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Returns when no more timeoutables are queued or falling.
	/// </summary>
	public class WaitForFallingTimeoutablesCommand : AsyncCommand
	{
		[Inject]
		protected GameplayStateModel _gameplayStateModel;

		[Inject]
		protected GameplaySignals _gameplaySignals;

		private bool _canContinue;

		protected override IEnumerator Run()
		{
			// Subscribing before the check means a change that arrives during the check still sets
			// the flag.
			_gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);

			if (!_gameplayStateModel.isDirty && _gameplayStateModel.fallingTimeoutables.Count == 0)
			{
				_canContinue = true;
			}

			while (!_canContinue)
			{
				yield return null;
			}

			_gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
		}

		private void HandleGameplayStateChanged()
		{
			if (_gameplayStateModel.fallingTimeoutables.Count == 0)
			{
				_canContinue = true;
			}
		}
	}
}
