/*
 * Clears the ad wheel's count of videos watched today; tickets, jackpot counters and timers are
 * left unchanged.
 */
namespace fenlevio.application
{
    public class AdWheelDailyResetTransaction : BaseInventoryTransaction
    {
        public AdWheelDailyResetTransaction()
        {
        }

        public override void Execute(UserInventory inventory)
        {
            inventory.adWheelInventory.videosWatchedToday = 0;
        }
    }
}
