/*
 * Handles AddUnlimitedLivesMinutes by passing the argument amount to ClaimRewardItemCommand as an
 * UnlimitedLives reward item. It returns true without looking at the claim's outcome.
 */
namespace fenlevio.application
{
    public class ConsumeAddUnlimitedLivesCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        protected UserDataModel _userDataModel;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddUnlimitedLivesMinutes; }
        }

        protected override bool ExecuteInternal()
        {
            var rewardItemConfig = new RewardItemConfig(RewardItemType.UnlimitedLives, _argument.amount);
            var claimRewardItemTrackingData = new ClaimRewardItemTrackingData();

            // The tracking data is passed by ref only to satisfy the call and is not read
            // afterwards.
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItemConfig, "command", string.Empty, false, ref claimRewardItemTrackingData);

            return true;
        }
    }
}
