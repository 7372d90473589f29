/*
 * Clears the daily rewards last claim time through an inventory transaction; the object argument
 * is never read.
 */
namespace fenlevio.application
{
    public class ConsumeResetDailyBonusClaimTimeSbsCommand : BaseConsumeSbsCommand<object>
    {
        [Inject]
        protected UserDataModel _userDataModel;

        protected override SbsCommandType Type
        {
            get { return SbsCommandType.ResetDailyBonusClaimTime; }
        }

        protected override bool ExecuteInternal()
        {
            _userDataModel.ModifyInventory(new ResetDailyRewardsLastClaimTimeTransaction());
            return true;
        }
    }
}
