/*
 * Sets a Survival event's should-fallback flag when one of its levels starts; for other event
 * types it does nothing. The flag is cleared again when the level is beaten.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class RecordTimedEventLevelStartedCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;

        public RecordTimedEventLevelStartedCommand()
        {
        }

        public void Execute(TimedEvent timedEvent)
        {
            if (timedEvent.Type == TimedEventConstants.Type.Survival)
            {
                _userDataModel.ModifyProgress(new SetSurvivalTimedEventShouldFallbackTransaction(
                    (SurvivalTimedEvent)timedEvent, 
                    true));
            }
        }
    }
}
