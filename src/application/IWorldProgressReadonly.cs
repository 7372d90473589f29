/*
 * Read-only world progress: current city, cities unlocked, highest seen city and the main-branch
 * level count in that city.
 */
namespace fenlevio.application
{
    public interface IWorldProgressReadonly
    {
        int GetCurrentCity();
        int GetCitiesUnlocked();
        int GetHighestSeenCity();
        int GetMainBranchLevelsCountInHighestSeenCity();
    }
}
