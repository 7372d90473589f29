/*
 * Writes the current command list to local storage and its PlayerPrefs copy; Execute is virtual so
 * subclasses can override it.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SaveCommandBucketCommand : BaseCommand
    {
        [Inject]
        protected LocalCommandBucketService _localCommandBucketService;

        public virtual void Execute()
        {
            _localCommandBucketService.SaveCommands();
        }
    }
}
