/*
 * Sends the "auto_open" tracking action for a timed event through the shared tracking base.
 */
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TrackTimedEventAutoOpenCommand : BaseTrackTimedEventActionCommand
    {
        public TrackTimedEventAutoOpenCommand()
        {
        }

        public void Execute(TimedEvent timedEvent)
        {
            TrackAction(timedEvent, "auto_open");
        }
    }
}
