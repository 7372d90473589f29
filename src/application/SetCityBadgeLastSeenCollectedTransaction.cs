/*
 * Records how many items of one badge type the player last saw collected in a given city, stored
 * in that city's missions progress.
 */
namespace fenlevio.application
{
    public class SetCityBadgeLastSeenCollectedTransaction : BaseProgressTransaction
    {
        private readonly int _city;
        private readonly CityBadge.Type _badgeType;
        private readonly int _lastSeenCollected;

        public SetCityBadgeLastSeenCollectedTransaction(int city, CityBadge.Type badgeType, int lastSeenCollected)
        {
            _city = city;
            _badgeType = badgeType;
            _lastSeenCollected = lastSeenCollected;
        }

        public override void Execute(UserProgress progress)
        {
            var cityProgress = progress.GetCityProgressWritable(_city);
            var badgeProgress = cityProgress.missionsProgress.GetWritableCityBadgeProgress(_badgeType);
            // The value is written as given and is not compared with the current collected count.
            badgeProgress.lastSeenCollected = _lastSeenCollected;
        }
    }
}
