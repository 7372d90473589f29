/*
 * Ends an active coffee rush whose end time has passed. When the monotonic now is later than the
 * stored end, it applies LoseCoffeeRushTransaction to the user progress and tracks an EventEndTime
 * action; otherwise it changes nothing.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CheckForCoffeeRushTimeOverCommand : BaseCommand
	{
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected IDateTimeService _dateTimeService;

		public void Execute()
		{
			var userProgress = _userDataModel.GetProgress();
			var coffeeRushProgress = userProgress.GetCoffeeRushProgress();
			var hasCoffeeRush = CoffeeRushQueries.HasCoffeeRush(coffeeRushProgress);
			if (hasCoffeeRush)
			{
				var now = _dateTimeService.Now(DateTimeType.Monotonic);
				var dateOfEnd = coffeeRushProgress.GetTimeOfCoffeeRushEnd();
				// This is a strict comparison, so at exactly the end time the rush is kept until a
				// later check.
				var turnCoffeeRushSoonToEnoughCoffee = now > dateOfEnd;
				if (turnCoffeeRushSoonToEnoughCoffee)
				{
					_userDataModel.ModifyProgress(new LoseCoffeeRushTransaction(_dateTimeService));
					_commandFactory.Get<TrackCoffeeRushActionCommand>().Execute(TrackCoffeeRushActionCommand.Action.EventEndTime);
				}
			}
		}
	}
}
