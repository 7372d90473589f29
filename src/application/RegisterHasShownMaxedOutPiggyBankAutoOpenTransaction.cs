/*
 * Sets the flag recording that the automatic opening for a maxed-out piggy bank has been shown.
 */
namespace fenlevio.application
{
    public class RegisterHasShownMaxedOutPiggyBankAutoOpenTransaction : BaseProgressTransaction
    {
        public RegisterHasShownMaxedOutPiggyBankAutoOpenTransaction() {}

        public override void Execute(UserProgress progress)
        {
            var piggyBankProgress = progress.piggyBankProgress;

            piggyBankProgress.hasShownMaxedOutAutoOpen = true;
        }
    }
}
