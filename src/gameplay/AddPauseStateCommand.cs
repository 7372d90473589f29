/*
 * Records the given pause reason with the pause model, then reapplies the resulting pause state.
 */
namespace fenlevio.gameplay
{
	public class AddPauseStateCommand : UpdatePauseStateCommand
	{
		public void Execute(PauseReason reason)
		{
			_pauseModel.PushPauseReason(reason);
			ApplyCurrentState();
		}
	}
}
