/*
 * Handles the no-argument UnlockExtendedLives command by running UnlockExtendedLivesCommand, and
 * always reports success.
 */
namespace fenlevio.application
{
	public class ConsumeUnlockExtendedLivesSbsCommand : BaseConsumeSbsCommand<object>
	{
		protected override SbsCommandType Type
		{
			get => SbsCommandType.UnlockExtendedLives;
		}

		protected override bool HasArgument
		{
			get => false;
		}

		protected override bool ExecuteInternal()
		{
			_commandFactory.Get<UnlockExtendedLivesCommand>().Execute();
			return true;
		}
	}
} 
