/*
 * Adds a bought extra shot: it raises the shot and purchase counts, queues the bubble, then
 * reloads the cannon.
 */
namespace fenlevio.gameplay {
	public class EnqueueExtraShotCommand : BaseNoAllocCommand {
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands = null;
		[Inject] protected CannonModel _cannonModel = null;

		public void Execute(CannonBubbleData cannonBubble) {
			_cannonModel.shotsLeft++;
			_cannonModel.extraShotsBought++;
			_cannonModel.queue.Add(cannonBubble);
			_gameplayNoAllocCommands.LoadCannonCommand.Execute();
		}
	}
}
