/*
 * Stamps the time the piggy bank reached its maximum threshold. It uses the local clock, whereas
 * the auto-open time uses server time.
 */
namespace fenlevio.application
{
    public class SetPiggyBankMaxThresholdTimeTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public SetPiggyBankMaxThresholdTimeTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            var piggyBankProgress = progress.piggyBankProgress;

            piggyBankProgress.timeOfMaxThreshold = _dateTimeService.Now(DateTimeType.Local);
        }
    }
}
