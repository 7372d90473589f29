/*
 * Sets the lives count to the argument amount through SetLivesTransaction, with no range check
 * here.
 */
namespace fenlevio.application
{
    public class ConsumeSetLivesSbsCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        [Inject]
        protected UserDataModel _userDataModel;
        protected override SbsCommandType Type { get { return SbsCommandType.SetLives; } }

        protected override bool ExecuteInternal()
        {
            _userDataModel.ModifyInventory(new SetLivesTransaction(_argument.amount));
            return true;
        }
    }
}
