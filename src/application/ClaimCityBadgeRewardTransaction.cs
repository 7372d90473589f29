/*
 * Marks the reward of one badge type in one city as claimed. It goes through the writable
 * accessors of the city progress and then of its badge progress.
 */
namespace fenlevio.application
{
	public class ClaimCityBadgeRewardTransaction : BaseProgressTransaction
	{
		private readonly int _city;
		private readonly CityBadge.Type _badgeType;

		public ClaimCityBadgeRewardTransaction( int city, CityBadge.Type badgeType )
		{
			_city = city;
			_badgeType = badgeType;
		}

		public override void Execute( UserProgress progress )
		{
			CityProgress cityProgress = progress.GetCityProgressWritable( _city );
			CityBadgeProgress cityBadgeProgress = cityProgress.missionsProgress.GetWritableCityBadgeProgress( _badgeType );
			cityBadgeProgress.isRewardClaimed = true;
		}
	}
}
