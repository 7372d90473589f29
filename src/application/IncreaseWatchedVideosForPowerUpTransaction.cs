/*
 * Counts one more video ad watched today for power-ups, in the video ads inventory.
 */
namespace fenlevio.application
{
    public class IncreaseWatchedVideosForPowerUpTransaction : BaseInventoryTransaction
    {
        public IncreaseWatchedVideosForPowerUpTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.videoAdsInventory.powerUpsFromVideoAdsToday++;
        }
    }
}
