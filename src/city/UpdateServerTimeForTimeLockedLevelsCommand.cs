/*
 * Copies the current server time into the time-locked level progress. Nothing is written until
 * server time is initialized, and a reading that is not later than the stored time is also
 * skipped. As a result, the saved value only ever moves forward.
 */
using System;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class UpdateServerTimeForTimeLockedLevelsCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected IDateTimeService _dateTimeService;


		public UpdateServerTimeForTimeLockedLevelsCommand()
		{
		}


		public void Execute()
		{
			if (_dateTimeService.IsServerTimeInitialized()) {
				ITimeLockedLevelsProgressReadonly timeLockProgress = _userDataModel.GetProgress().GetTimeLockedLevelsProgress();
				DateTime lastLastCheckedServerTime = timeLockProgress.GetLastServerTimeCheckedForTimeLockedMonuments();
				DateTime newServerTime = _dateTimeService.Now(DateTimeType.Server);

				// An equal or earlier server time leaves the stored value unchanged, so no
				// transaction is made.
				if (newServerTime > lastLastCheckedServerTime) {
					_userDataModel.ModifyProgress(new SetServerTimeForTimeLockedLevelsTransaction(newServerTime));
				}
			}
		}
	}
}
