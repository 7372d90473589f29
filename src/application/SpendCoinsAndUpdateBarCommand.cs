/*
 * Inherits SpendCoinsCommand and overrides its PreRun and PostRun hooks to execute the unfreeze
 * and freeze resource-bar-label commands respectively.
 */
using fenlevio.city;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class SpendCoinsAndUpdateBarCommand : SpendCoinsCommand
    {

        protected override void PreRun()
        {
            _commandFactory.Get<UnfreezeResourceBarLabelsCommand>().Execute();
        }

        protected override void PostRun()
        {
            _commandFactory.Get<FreezeResourceBarLabelsCommand>().Execute();
        }
    }
}
