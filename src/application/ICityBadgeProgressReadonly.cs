/*
 * Declares a read view of city badge progress: the last seen collected count and whether the
 * reward is claimed.
 */
namespace fenlevio.application
{
    public interface ICityBadgeProgressReadonly
    {
        int GetLastSeenCollected();
        bool GetIsRewardClaimed();
    }
}
