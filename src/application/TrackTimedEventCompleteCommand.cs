/*
 * Sends the "complete_event" tracking action for a timed event through the shared tracking base.
 */
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TrackTimedEventCompleteCommand : BaseTrackTimedEventActionCommand
    {
        public TrackTimedEventCompleteCommand()
        {
        }

        public void Execute(TimedEvent timedEvent)
        {
            TrackAction(timedEvent, "complete_event");
        }
    }
}
