/*
 * Pairs a reward config with the wheel rarity that sets the sprite shown for one wheel segment.
 */
namespace fenlevio.application
{
    public class WheelSegmentData
    {
        public RewardItemConfig reward;
        public WheelRewardRarity rarity;
    }
}
