/*
 * Kinds of wheel reward, from None through currencies, lives, resource tiers and boosts.
 */
namespace fenlevio.application
{
    public enum WheelRewardType
    {
        None,
        Coins,
        Lives,
        CommonResource,
        RareResource,
        EpicResource,
        UnlimitedLives,
        RemoveHingeBoosts,
        FireballBoosts,
        BombRushBoosts,
        ExtraShots
    }
}
