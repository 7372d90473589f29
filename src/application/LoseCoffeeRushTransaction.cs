/*
 * Ends the coffee rush. It clears the active and at-risk flags, sets both the beaten-level count
 * and its last-seen copy to zero, and stamps the end time from the monotonic clock.
 */
namespace fenlevio.application
{
    public class LoseCoffeeRushTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;

        public LoseCoffeeRushTransaction(IDateTimeService dateTimeService)
        {
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            var coffeeRushProgress = progress.coffeeRushProgress;
            var now = _dateTimeService.Now(DateTimeType.Monotonic);
            coffeeRushProgress.hasCoffeeRush = false;
            coffeeRushProgress.timeOfCoffeeRushEnd = now;
            coffeeRushProgress.coffeeRushBeatenLevels = 0;
            // The last-seen copy is zeroed together with the count, so the two stay equal.
            coffeeRushProgress.lastSeenCoffeeRushBeatenLevelsProgress = 0;
            coffeeRushProgress.isCoffeeRushAtRisk = false;
        }
    }
}
