/*
 * Adds minutes to the coffee rush. An active rush has its end time pushed back; otherwise a new
 * rush starts and ends that many minutes from now.
 */
namespace fenlevio.application
{
    public class SbsAddMinutesToActiveCoffeeRushTransaction : BaseProgressTransaction
    {
        private readonly IDateTimeService _dateTimeService;
        private readonly int _minutes;

        public SbsAddMinutesToActiveCoffeeRushTransaction(IDateTimeService dateTimeService, int minutes)
        {
            _dateTimeService = dateTimeService;
            _minutes = minutes;
        }

        public override void Execute(UserProgress progress)
        {
            var coffeeRushProgress = progress.coffeeRushProgress;
            if (coffeeRushProgress.hasCoffeeRush)
            {
                // The extension counts from the stored end and not from now. An end of 12:00 plus
                // 30 minutes gives 12:30, even if it is 11:50.
                var coffeeRushEnd = coffeeRushProgress.timeOfCoffeeRushEnd;
                var addedCoffeeRushEnd = coffeeRushEnd.AddMinutes(_minutes);
                coffeeRushProgress.timeOfCoffeeRushEnd = addedCoffeeRushEnd;
            }
            else
            {
                // Starting a rush also marks the qualification reward as claimed, sets the
                // qualification end to now and clears the at-risk flag; hasCoffeeRush is set last.
                var now = _dateTimeService.Now(DateTimeType.Monotonic);
                var newCoffeeRushEnd = now.AddMinutes(_minutes);
                coffeeRushProgress.timeOfCoffeeRushEnd = newCoffeeRushEnd;
                coffeeRushProgress.hasClaimedQualificationReward = true;
                coffeeRushProgress.isCoffeeRushAtRisk = false;
                coffeeRushProgress.timeOfCoffeeRushQualificationEnd = now;
                coffeeRushProgress.hasCoffeeRush = true;
            }
        }
    }
}
