/*
 * Enumerates tiers 1 to 3. No member is 0, so the enum's default value matches none of them.
 */
namespace fenlevio.application
{
    public enum BeatLevelTierSubQuestType
    {
        Tier1 = 1,
        Tier2 = 2,
        Tier3 = 3,
    }
}
