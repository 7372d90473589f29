/*
 * Template for commands that change user data: Execute just runs the subclass's ChangeData, which
 * works through the injected UserDataModel.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public abstract class BaseModifyUserDataCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        protected BaseModifyUserDataCommand()
        {
        }

        public void Execute ()
        {
            ChangeData();
        }

        protected abstract void ChangeData ();
    }
}
