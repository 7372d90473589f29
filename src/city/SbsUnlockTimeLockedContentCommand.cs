/*
 * Looks up the time-locked segment for a node and, if there is one, writes a server time one
 * minute past the segment's unlock timestamp into user progress via a transaction; nodes without a
 * segment leave progress unchanged.
 */
using System;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class SbsUnlockTimeLockedContentCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected ContentService _contentService;

		public void Execute(NodePath nodePath)
		{
			TimeLockedLevelsSegment levelNode = _configService.GetConfig<TimeLockedLevelsConfig>().GetTimeLockedSegmentForNodePath(nodePath);

			if (levelNode != null)
			{
				long rawTimeStamp = levelNode.unlockUnixTimestamp;
				DateTime lockDate = DateTimeHelper.UnixTimeStampToDateTime(rawTimeStamp);
				DateTime unlockDate = lockDate.AddMinutes(1); // 1 min as a safety
				_userDataModel.ModifyProgress(new SetServerTimeForTimeLockedLevelsTransaction(unlockDate));
			}
		}
	}
}
