/*
 * Raises the gameplay state lock count by one on each run.
 */
namespace fenlevio.gameplay
{
	public class BeginGameplayStateChangeCommand : BaseNoAllocCommand
	{
		[Inject] protected GameplayStateModel _gameplayStateModel;

		public void Execute()
		{
			_gameplayStateModel.lockCount++;
		}
	}
}
