/*
 * Waits until no bubbles are falling. The listener is added before the model check, so no state
 * change is missed. A clean model with zero falling bubbles ends at once; otherwise it checks each
 * frame until a state change reports none falling, then unsubscribes.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay {

	public class WaitForFallingBubblesCommand : AsyncCommand {

		[Inject]
		public GameplayStateModel _gameplayStateModel { private get; set; }

		[Inject]
		public GameplaySignals _gameplaySignals { private get; set; }

		private bool _canContinue = false;

		protected override IEnumerator Run() {
			_gameplaySignals.gameplayStateChangedSignal.AddListener(HandleGameplayStateChanged);
			if (!_gameplayStateModel.isDirty && _gameplayStateModel.fallingBubbles.Count == 0) {
				_canContinue = true;
			}

			while (!_canContinue) {
				yield return null;
			}

			_gameplaySignals.gameplayStateChangedSignal.RemoveListener(HandleGameplayStateChanged);
		}

		private void HandleGameplayStateChanged() {
			if (_gameplayStateModel.fallingBubbles.Count == 0) {
				_canContinue = true;
			}
		}
	}
}
