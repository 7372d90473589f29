/*
 * Replaces the shared model's command list with a new SbsCommands and leaves a breadcrumb first.
 * LocalCommandBucketService calls it when nothing can be loaded.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class CreateNewCommandBucketCommand : BaseCommand
    {
        [Inject]
        protected CommandBucketModel _commandBucketModel;

        public void Execute()
        {
            SBDebug.AddBreadcrumb("Creating new CommandBucket");
            _commandBucketModel.commands = new SbsCommands();
        }
    }
}
