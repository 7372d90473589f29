/*
 * Adds bought extra shots: both shot counters rise by the bubble count, the bubbles are queued at
 * the front, and the cannon is reloaded.
 */
using System.Linq;
using System.Collections.Generic;

namespace fenlevio.gameplay {

	public class EnqueueExtraShotsCommand : BaseNoAllocCommand {

		[Inject]
		public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		[Inject]
		public CannonModel _cannonModel { private get; set; }

		public void Execute(List<CannonBubbleData> cannonBubbles) {
			_cannonModel.shotsLeft += cannonBubbles.Count;
			_cannonModel.extraShotsBought += cannonBubbles.Count;

			// The copy keeps the caller's list unchanged. Putting C, then B, then A in front
			// leaves A, B, C first.
			var reverseList = new List<CannonBubbleData>(cannonBubbles);
			reverseList.Reverse();

			foreach (var cannonBubbleData in reverseList) {
				_cannonModel.PutInFront(cannonBubbleData);
			}

			_gameplayNoAllocCommands.LoadCannonCommand.Execute();
		}
	}
}
