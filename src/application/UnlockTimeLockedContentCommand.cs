using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Moves the stored server time for time-locked levels just past the unlock moment of the
	/// segment holding the given node.
	/// </summary>
	public class UnlockTimeLockedContentCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected ConfigService _configService;
		[Inject]
		protected ContentService _contentService;

		public void Execute(NodePath nodePath)
		{
			//Set the unlock moment as were we last looked at the current time related content
			TimeLockedLevelsSegment segment = _configService.GetConfig<TimeLockedLevelsConfig>().GetTimeLockedSegmentForNodePath(nodePath);

			// Nodes outside any time-locked segment leave progress untouched.
			if (segment != null)
			{
				//Get unlock date
				long unlockDateUnixTimestamp = segment.unlockUnixTimestamp;
				System.DateTime unlockDate = DateTimeHelper.UnixTimeStampToDateTime(unlockDateUnixTimestamp);

				// One minute after unlock, so the stored time is strictly later than the unlock
				// timestamp; for example, an unlock at 12:00 stores 12:01.
				_userDataModel.ModifyProgress(new SetServerTimeForTimeLockedLevelsTransaction(unlockDate.AddMinutes(1d)));
			}
		}
	}
}
