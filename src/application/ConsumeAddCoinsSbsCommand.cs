/*
 * Grants coins by passing the argument amount to ClaimRewardItemCommand as a Coins reward item,
 * then returns true without looking at the claim's outcome.
 */
namespace fenlevio.application
{
    public class ConsumeAddCoinsSbsCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        protected UserDataModel _userDataModel;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddCoins; }
        }

        protected override bool ExecuteInternal()
        {
            var rewardItemConfig = new RewardItemConfig(RewardItemType.Coins, _argument.amount);
            var claimRewardItemTrackingData = new ClaimRewardItemTrackingData();

            // The tracking data is passed by ref only to satisfy the call and is not read
            // afterwards.
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItemConfig, "command", string.Empty, false, ref claimRewardItemTrackingData);

            return true;
        }
    }
}
