/*
 * Sends the "tap_button" tracking action for a timed event through the shared tracking base.
 */
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TrackTimedEventCityButtonTapCommand : BaseTrackTimedEventActionCommand
    {
        public TrackTimedEventCityButtonTapCommand()
        {
        }

        public void Execute(TimedEvent timedEvent)
        {
            TrackAction(timedEvent, "tap_button");
        }
    }
}
