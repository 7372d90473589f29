/*
 * Wheel reward rarity levels with implicit values from 0 to 2.
 */
namespace fenlevio.application
{
    public enum WheelRewardRarity
    {
        Normal,
        Rare,
        SuperRare,
    }
}
