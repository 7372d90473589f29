/*
 * Counts a collected item toward the companion gauge, then tries spawning queued companion
 * power-ups, in that order so the spawn check sees the new charge.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class CollectForAndTrySpawningCompanionPowerUpsCommand : BaseNoAllocCommand
	{
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;
		[Inject] protected CommandFactory _commandFactory;

		public void Execute(ICompanionCollectible collectible)
		{
			_commandFactory.Get<CollectForCompanionCommand>().Execute(collectible);
			_gameplayNoAllocCommands.TrySpawningCompanionPowerUpsCommand.Execute();
		}
	}
}
