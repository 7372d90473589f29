namespace fenlevio.application
{
	/// <summary>
	/// Starts a new coffee-rush qualification that ends coffeeQualificationDuration minutes from
	/// the monotonic now.
	/// </summary>
	public class CreateNewCoffeeRushQualificationTransaction : BaseProgressTransaction
	{
		private readonly IDateTimeService _dateTimeService;
		private readonly CoffeeRushConfig _coffeeRushConfig;

		public CreateNewCoffeeRushQualificationTransaction( IDateTimeService dateTimeService, 
		                                                    CoffeeRushConfig coffeeRushConfig )
		{
			_dateTimeService = dateTimeService;
			_coffeeRushConfig = coffeeRushConfig;
		}

		/// <summary>
		/// Does not reset beaten levels or the rush end time. Bumping the id is what invalidates
		/// the old rush.
		/// </summary>
		public override void Execute( UserProgress progress )
		{
			var coffeeRushProgress = progress.coffeeRushProgress;

			// Timestamp for when the current qualification will end
			var monotonicNow = _dateTimeService.Now( DateTimeType.Monotonic );
			var newQualificationEndTime = monotonicNow.AddMinutes( _coffeeRushConfig.coffeeQualificationDuration );

			// Set coffe rush to qualification state
			coffeeRushProgress.hasClaimedQualificationReward = false;
			coffeeRushProgress.timeOfCoffeeRushQualificationEnd = newQualificationEndTime;

			// Increment the coffee rush id to invalidate the current coffee rush progress
			coffeeRushProgress.coffeeRushId++;
		}
	}

}
