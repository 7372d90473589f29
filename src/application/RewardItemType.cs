/*
 * Reward item kinds arranged in explicit numeric ranges: basic items from 1 to 15, timed rewards
 * from 21 to 31, gameplay result doubles from 41 to 48, and collectables from 60.
 */
namespace fenlevio.application
{
    public enum RewardItemType
    {
        None = 0,
        Coins = 1,
        Lives = 2,
        CommonResource = 3,
        RareResource = 4,
        EpicResource = 5,
        UnlimitedLives = 6,
        RemoveHingeBoosts = 7,
        FireballBoosts = 8,
        BombRushBoosts = 9,
        Hat = 10,
        AdWheelSpin = 11,
        CoinWheelSpin = 12,
        CoffeeRush = 13,
        QuestCollectible = 14,
        ExtraShots = 15,

        /// <summary>
        /// These values, 21 to 23 and then 30 to 31, follow the TimedRewardType values 1 to 3 and
        /// 10 to 11, each offset by 20.
        /// </summary>
        TimedRewardBoosterMagnet = 21,
        TimedRewardBoosterFireball = 22,
        TimedRewardBoosterBomb = 23,
        TimedRewardDoubleCoin = 30,
        TimedRewardDoubleResource = 31,

        GameplayResultDoubleCoins = 41,
        GameplayResultDoublePiggy = 42,
        GameplayResultDoubleCommon = 43,
        GameplayResultDoubleRare = 44,
        GameplayResultDoubleEpic = 45,
        GameplayResultDoubleResources = 46,
        GameplayResultDoubleCompetition = 47,
        GameplayResultDoubleEverything = 48,

        CollectableCommon = 60,
        /// <summary>
        /// Takes 61 implicitly, and the members after it run from 62 to 67, so inserting a member
        /// here shifts every later value.
        /// </summary>
        CollectableRare,
        CollectableEpic,
        CollectableLegendary,
        CollectableAtLeastCommon,
        CollectableAtLeastRare,
        CollectableAtLeastEpic,
        CollectableAtLeastLegendary
    }
}
