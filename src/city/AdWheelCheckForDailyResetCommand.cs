/*
 * Applies the ad wheel daily reset transaction once the stored next reset time has passed in UTC.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class AdWheelCheckForDailyResetCommand : BaseCommand
	{
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected IDateTimeService _dateTimeService;
		
		public void Execute()
		{
			var inventory = _userDataModel.GetInventory().GetAdWheelInventory();
			var now = _dateTimeService.Now(DateTimeType.Utc);

			// The comparison is strict, so there is no reset while the current time equals the
			// reset time.
			if (inventory.NextDailyResetTime() < now)
			{
				_userDataModel.ModifyInventory(new AdWheelDailyResetTransaction());
			}
		}
	}
}
