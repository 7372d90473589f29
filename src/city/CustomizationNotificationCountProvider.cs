/*
 * Supplies the customization badge count as the number of newly unlocked hats held in the local
 * history singleton.
 */
using JetBrains.Annotations;
using fenlevio.application;

namespace fenlevio.city
{
    [UsedImplicitly]
    public class CustomizationNotificationCountProvider : BaseNotificationCountProvider
    {
        protected override int UpdateNotificationCount()
        {
            return LocalHistory.Instance.newlyUnlockedHats.Count;
        }
    }
}
