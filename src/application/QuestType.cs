/*
 * Quest kinds with an explicit None = 0. The other members take consecutive implicit values, so
 * inserting a member shifts every value after it.
 */
namespace fenlevio.application
{
    public enum QuestType
    {
        None = 0,
        MatchDropXBubblesOfColor,
        MakeXPoints,
        BeatXLevelsInTierOrHigher,
        ActivateXPowerUp,
        DoXAmountOfObjective,
        UseXTimesBooster,
        DoAnAmountOfXCoins,
        SpinAnyWheelXAmount,
        DoXTimesCityRelated
    }
}
