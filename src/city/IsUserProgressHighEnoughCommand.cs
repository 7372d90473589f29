/*
 * Reports whether the user's furthest reached tier path is at or beyond a given level in a given
 * city.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class IsUserProgressHighEnoughCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;

		public bool Execute(int unlockLevel, int unlockCity = 1)
		{
			IUserProgressReadonly progress = _userDataModel.GetProgress();
			TierPath currentMaxTierPath = progress.GetMaxTierPath();
			bool isHighEnoughLevelForCity = currentMaxTierPath.City > unlockCity;
			// Example: unlockCity 1 and unlockLevel 5 pass at city 1 level 5 or at city 2 level 1,
			// but not at city 1 level 4.
			bool isHighEnoughLevelInBranch = currentMaxTierPath.City == unlockCity && currentMaxTierPath.Level >= unlockLevel;
			return isHighEnoughLevelForCity || isHighEnoughLevelInBranch;
		}
	}
}
