/*
 * Removes the given pause reason from the pause model, then reapplies the resulting state.
 */
namespace fenlevio.gameplay
{
	public class RemovePauseStateCommand : UpdatePauseStateCommand
	{
		public void Execute(PauseReason reason)
		{
			_pauseModel.PopPauseReason(reason);
			ApplyCurrentState();
		}
	}
}
