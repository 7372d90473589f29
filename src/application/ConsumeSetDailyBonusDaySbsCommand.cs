/*
 * Sets the daily rewards day counter to the argument amount, then resets the last claim time. Both
 * are inventory transactions, applied in that order, and the amount gets no range check here.
 */
namespace fenlevio.application
{
    public class ConsumeSetDailyBonusDaySbsCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        protected UserDataModel _userDataModel;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.SetDailyBonusDay; }
        }

        protected override bool ExecuteInternal()
        {
            _userDataModel.ModifyInventory(new SetDailyRewardsDayCounterTransaction(_argument.amount));
            _userDataModel.ModifyInventory(new ResetDailyRewardsLastClaimTimeTransaction());
            return true;
        }
    }
}
