/*
 * Enumerates four city-related sub-quest targets, numbered 0 to 3.
 */
namespace fenlevio.application
{
    public enum CityRelatedSubQuestType
    {
        Beavers = 0,
        Monument = 1,
        Trader = 2,
        Factory = 3,
    }
}
