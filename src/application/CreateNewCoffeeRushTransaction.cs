/*
 * Switches coffee rush from qualification into the active rush state. The qualification end moves
 * to now, the rush end moves to now plus coffeeDuration minutes, and the beaten levels restart at
 * zero.
 */
namespace fenlevio.application
{
	public class CreateNewCoffeeRushTransaction : BaseProgressTransaction
	{
		private readonly IDateTimeService _dateTimeService;
		private readonly CoffeeRushConfig _coffeeRushConfig;

		public CreateNewCoffeeRushTransaction( IDateTimeService dateTimeService, 
		                                       CoffeeRushConfig coffeeRushConfig )
		{
			_dateTimeService = dateTimeService;
			_coffeeRushConfig = coffeeRushConfig;
		}

		public override void Execute( UserProgress progress )
		{
			var coffeeRushProgress = progress.coffeeRushProgress;

			// Timestamp for when the current coffee rush will end
			var monotonicNow = _dateTimeService.Now( DateTimeType.Monotonic );
			var newCoffeeRushEndTime = monotonicNow.AddMinutes( _coffeeRushConfig.coffeeDuration );
			
			// Set coffe rush to coffee state
			coffeeRushProgress.hasClaimedQualificationReward = true;
			// Setting the qualification end to the same monotonic now ends the qualification at
			// once. coffeeRushId, the last seen count and the at risk flag are not touched here.
			coffeeRushProgress.timeOfCoffeeRushQualificationEnd = monotonicNow;
			coffeeRushProgress.timeOfCoffeeRushEnd = newCoffeeRushEndTime;
			coffeeRushProgress.coffeeRushBeatenLevels = 0;
			coffeeRushProgress.hasCoffeeRush = true;
		}
	}

}
