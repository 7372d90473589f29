/*
 * Counts one watched video for the gameplay-result ad wheel. Once the daily cap is reached, it
 * clears the count and schedules the next daily reset.
 */
namespace fenlevio.application
{
    public class GameplayResultAdWheelIncreaseWatchedVideosTransaction : BaseInventoryTransaction
    {
        private readonly GameplayResultAdWheelConfig _gameplayResultAdWheelConfig;
        private readonly IDateTimeService _dateTimeService;

        public GameplayResultAdWheelIncreaseWatchedVideosTransaction(
            GameplayResultAdWheelConfig gameplayResultAdWheelConfig,
            IDateTimeService dateTimeService)
        {
            _gameplayResultAdWheelConfig = gameplayResultAdWheelConfig;
            _dateTimeService = dateTimeService;
        }
        public override void Execute(UserInventory inventory)
        {
            GameplayResultAdWheelInventory gameplayResultAdWheelInventory = inventory.gameplayResultAdWheelInventory;
            gameplayResultAdWheelInventory.videosWatchedToday++;

            // With maxAdsPerDay 3, the third video brings the count to 3, so the count returns to
            // 0 and the reset time becomes UTC now plus dailyResetDurationInHours. A cap of 1 or
            // less triggers this on every video.
            if (gameplayResultAdWheelInventory.videosWatchedToday >= _gameplayResultAdWheelConfig.maxAdsPerDay)
            {
                gameplayResultAdWheelInventory.videosWatchedToday = 0;
                var dailyResetDuration = _gameplayResultAdWheelConfig.dailyResetDurationInHours;
                var nextDailyResetTime = _dateTimeService.Now(DateTimeType.Utc).AddHours(dailyResetDuration);
                gameplayResultAdWheelInventory.nextDailyResetTime = nextDailyResetTime;
            }
        }
    }
}
