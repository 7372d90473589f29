/*
 * Finishes at once if no shot bubble is active; otherwise polls a flag that the state-changed
 * handler sets when the active shot bubble clears, then unsubscribes.
 */
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Returns when a shot has been processed.
	/// </summary>
	public class WaitForShotBubbleCommand : AsyncCommand
	{
		[Inject]
		protected GameplayStateModel _gameplayStateModel;

		[Inject]
		protected GameplaySignals _gameplaySignals;
		
		private bool _canContinue;

		protected override IEnumerator Run()
		{
			_gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);

			if (_gameplayStateModel.activeShotBubble == null)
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
			// Only a cleared shot bubble ends the wait; other state changes are ignored.
			if (_gameplayStateModel.activeShotBubble == null)
			{
				_canContinue = true;
			}
		}
	}
}
