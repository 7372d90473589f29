/*
 * Loads the command bucket from local storage, then saves it straight back. This writes whatever
 * was loaded or newly created to both stores.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LoadCommandBucketCommand : BaseCommand
    {
        [Inject]
        protected LocalCommandBucketService _localCommandBucketService;

        public void Execute()
        {
            _localCommandBucketService.LoadCommands();
            _commandFactory.Get<SaveCommandBucketCommand>().Execute();
        }
    }
}
