/*
 * Starts a fresh piggy bank with zero amounts and with the first auto open pending.
 */
namespace fenlevio.application
{
	public class CreateNewPiggyBankTransaction : BaseProgressTransaction
	{
		public CreateNewPiggyBankTransaction()
		{
		}

		public override void Execute( UserProgress progress )
		{
			var piggyBankProgress = progress.piggyBankProgress;

			piggyBankProgress.hasPiggyBank = true;
			piggyBankProgress.hasToShowFirstAutoOpenForNewPiggyBank = true;
			piggyBankProgress.hasShownMaxedOutAutoOpen = false;
			piggyBankProgress.piggyBankAmount = 0;
			piggyBankProgress.lastSeenPiggyBankAmount = 0;
			// The number starts at -1, so the first bank created gets number 0. Merge treats a
			// higher number as the newer bank.
			piggyBankProgress.piggyBankNumber++;
		}
	}
}
