/*
 * Consumes an add-extra-shot-packages command: the base class parses the JSON argument into an int
 * amount, and ExecuteInternal applies it as an inventory transaction and always reports success.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class AddExtraShotPackagesCommand : BaseConsumeSbsCommand<BaseConsumeSbsCommandIntData>
    {
        protected override SbsCommandType Type
        {
            get { return SbsCommandType.AddExtraShotPackages; }
        }

        [Inject]
        protected UserDataModel _userDataModel;

        protected override bool ExecuteInternal()
        {
            int extraShotsAmount = _argument.amount;
            _userDataModel.ModifyInventory(
                new AddExtraShotsPackageTransaction(extraShotsAmount));
            return true;
        }
    }
}
