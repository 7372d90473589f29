/*
 * Grants coin wheel spins by passing the argument amount to ClaimRewardItemCommand as a
 * CoinWheelSpin reward item, then returns true without looking at the claim's outcome.
 */
namespace fenlevio.application
{
    public class ConsumeAddCoinWheelSpinTicketSbsCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        protected UserDataModel _userDataModel;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddCoinWheelSpinTicket; }
        }

        protected override bool ExecuteInternal()
        {
            var rewardItemConfig = new RewardItemConfig(RewardItemType.CoinWheelSpin, _argument.amount);
            var claimRewardItemTrackingData = new ClaimRewardItemTrackingData();

            // The tracking data is passed by ref only to satisfy the call and is not read
            // afterwards.
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItemConfig, "command", string.Empty, false, ref claimRewardItemTrackingData);

            return true;
        }
    }
}
