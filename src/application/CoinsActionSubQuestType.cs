/*
 * Enumerates the two coin actions a sub-quest can count: Earn (0) and Spend (1).
 */
namespace fenlevio.application
{
    public enum CoinsActionSubQuestType
    {
        Earn = 0,
        Spend = 1
    }
}
