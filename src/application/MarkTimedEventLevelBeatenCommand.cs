/*
 * Records a beaten timed-event level in user progress. For Survival events it also clears the
 * should-fallback flag that is set when a level starts.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class MarkTimedEventLevelBeatenCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;

        public MarkTimedEventLevelBeatenCommand()
        {
        }

        public void Execute(TimedEvent timedEvent, int level)
        {
            _userDataModel.ModifyProgress(new MarkTimedEventLevelBeatenTransaction(timedEvent, level));

            // Pairs with the level-start command, which sets this flag to true; beating the level
            // turns it back off.
            if (timedEvent.Type == TimedEventConstants.Type.Survival)
            {
                _userDataModel.ModifyProgress(new SetSurvivalTimedEventShouldFallbackTransaction(
                    (SurvivalTimedEvent)timedEvent, 
                    false));
            }
        }
    }
}
