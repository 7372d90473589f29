/*
 * Closes the current piggy bank, zeroes its amount and last seen amount, and stamps the purchase
 * time from the server clock.
 */
namespace fenlevio.application
{
    public class ConsumePiggyBankRewardTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public ConsumePiggyBankRewardTransaction( IDateTimeService dateTimeService )
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute( UserProgress progress )
        {
            var piggyBankProgress = progress.piggyBankProgress;

            piggyBankProgress.hasPiggyBank = false;
            piggyBankProgress.piggyBankAmount = 0;
            piggyBankProgress.lastSeenPiggyBankAmount = 0;

            // piggyBankNumber is left unchanged, so when PiggyBankProgress.Merge compares two
            // copies of the same bank, this newer timeOfLastPurchase decides between them.
            piggyBankProgress.timeOfLastPurchase = _dateTimeService.Now( DateTimeType.Server );
        }
    }
}
