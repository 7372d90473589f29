/*
 * Stamps the piggy bank's last automatic opening time with the current server time.
 */
namespace fenlevio.application
{
    public class RegisterPiggyBankAutoOpenTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public RegisterPiggyBankAutoOpenTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            var piggyBankProgress = progress.piggyBankProgress;

            // SetLastPiggyBankAutoOpenTransaction writes this same field, but from a given time
            // instead of the clock.
            piggyBankProgress.timeOfLastAutoOpen = _dateTimeService.Now(DateTimeType.Server);
        }
    }
}
