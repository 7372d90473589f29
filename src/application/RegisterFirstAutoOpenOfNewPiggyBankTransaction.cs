/*
 * Clears the flag that asks for the first automatic opening of a new piggy bank, so that opening
 * is not requested again.
 */
namespace fenlevio.application
{
    public class RegisterFirstAutoOpenOfNewPiggyBankTransaction : BaseProgressTransaction
    {
        public RegisterFirstAutoOpenOfNewPiggyBankTransaction() {}

        public override void Execute(UserProgress progress)
        {
            var piggyBankProgress = progress.piggyBankProgress;

            piggyBankProgress.hasToShowFirstAutoOpenForNewPiggyBank = false;
        }
    }
}
