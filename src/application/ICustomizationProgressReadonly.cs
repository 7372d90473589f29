/*
 * Declares a read view of hat customization: the hat in use, an unlock check by hat id, and
 * read-only lists of unlocked and unclaimed hats.
 */
using System.Collections.ObjectModel;

namespace fenlevio.application
{
    public interface ICustomizationProgressReadonly
    {
        string GetCurrentUsedHatId();
        bool IsHatUnlocked(string hatId);
        ReadOnlyCollection<string> GetUnlockedHat();
        ReadOnlyCollection<string> GetUnclaimedHats();
    }
}
