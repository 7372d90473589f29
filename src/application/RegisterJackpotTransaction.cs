/*
 * Starts a new quest jackpot. It sets the jackpot id, resets the collected amount to the given
 * start value, resets the played-days count to zero, and stamps the progress time.
 */
namespace fenlevio.application
{
    public class RegisterJackpotTransaction : BaseProgressTransaction
    {
        private readonly string _jackpotId;
        private readonly IDateTimeService _dateTimeService;
        private readonly int _initialValue;

        public RegisterJackpotTransaction(string jackpotId, IDateTimeService dateTimeService, int initialValue = 0)
        {
            _jackpotId = jackpotId;
            _dateTimeService = dateTimeService;
            _initialValue = initialValue;
        }

        public override void Execute(UserProgress progress)
        {
            var questProgress = progress.questProgress;

            // A null or empty id is not stored, so the previous jackpot id stays. Only a warning
            // is logged, and the resets below still run.
            if (!string.IsNullOrEmpty(_jackpotId))
            {
                questProgress.currentJackpotId = _jackpotId;
            }
            else
            {
                SBDebug.LogWarning("Assigning empty jackpotId");
            }

            questProgress.currentAmountForJackpot = _initialValue;
            questProgress.daysPlayedForCurrentJackpot = 0;
            // Uses monotonic time, matching the quest timestamps in the other quest transactions.
            var now = _dateTimeService.Now(DateTimeType.Monotonic);
            questProgress.lastTimeProgressWasMade = now;
        }
    }
}
