/*
 * Timed reward kinds: None at 0, boosters at 1 to 3, and the doubling rewards at 10 and 11.
 */
namespace fenlevio.application
{
    public enum TimedRewardType
    {
        None = 0,

        BoosterMagnet = 1,
        BoosterFireball = 2,
        BoosterBomb = 3,

        DoubleCoins = 10,
        DoubleResources = 11
    }
}
