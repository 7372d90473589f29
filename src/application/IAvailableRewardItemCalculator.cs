namespace fenlevio.application
{
    /// <summary>
    /// Declares one method turning a reward config into its available reward.
    /// </summary>
    public interface IAvailableRewardItemCalculator
    {
        RewardItemConfig GetAvailableReward(RewardItemConfig rewardItemConfig);
    }
}
