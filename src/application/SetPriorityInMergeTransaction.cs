/*
 * Sets the merge priority to an exact value; ResetTimedEventProgressTransaction adds one to it
 * instead.
 */
namespace fenlevio.application
{
    public class SetPriorityInMergeTransaction : BaseProgressTransaction
    {
        private readonly int _priority;

        public SetPriorityInMergeTransaction(int priority)
        {
            _priority = priority;
        }

        public override void Execute(UserProgress progress)
        {
            progress.priorityInMerge = _priority;
        }
    }
}
