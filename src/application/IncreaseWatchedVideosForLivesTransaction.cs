/*
 * Counts one more video ad watched today for lives, in the video ads inventory.
 */
namespace fenlevio.application
{
    public class IncreaseWatchedVideosForLivesTransaction : BaseInventoryTransaction
    {
        public IncreaseWatchedVideosForLivesTransaction()
        {
        }
        public override void Execute(UserInventory inventory)
        {
            inventory.videoAdsInventory.livesFromVideoAdsToday++;
        }
    }
}
