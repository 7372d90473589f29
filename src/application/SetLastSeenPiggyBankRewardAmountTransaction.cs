/*
 * Stores the piggy bank amount the player last saw, taken from the constructor's lastSeenAmount
 * argument.
 */
namespace fenlevio.application
{
    public class SetLastSeenPiggyBankRewardAmountTransaction : BaseProgressTransaction
    {
        private readonly int _amount;

        public SetLastSeenPiggyBankRewardAmountTransaction(int lastSeenAmount)
        {
            _amount = lastSeenAmount;
        }

        public override void Execute(UserProgress progress)
        {
            var piggyBankProgress = progress.piggyBankProgress;
            piggyBankProgress.lastSeenPiggyBankAmount = _amount;
        }
    }
}
