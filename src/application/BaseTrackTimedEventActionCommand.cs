/*
 * Gives commands one way to report an action on a timed event to the injected tracking service,
 * adding the event's progress and readable id to the payload.
 */
using System;
using System.Collections.Generic;


namespace fenlevio.application {
    public abstract class BaseTrackTimedEventActionCommand : fenlevio.foundation.BaseCommand {

        [Inject]
        protected ITrackingService _trackingService;
        
        protected BaseTrackTimedEventActionCommand() {
        }

        protected void TrackAction(TimedEvent timedEvent, string action, Dictionary<string, object> data = null) {
            // A dictionary passed in by the caller is filled in place, so any te_pro, te_act or
            // te_act_id keys it already holds are overwritten.
            if (data == null) {
                data = new Dictionary<string, object>(StringComparer.Ordinal);
            }
            data["te_pro"] = timedEvent.GetProgressPercentForTracking();
            data["te_act"] = action;
            data["te_act_id"] = timedEvent.GetHumanReadableTrackingId();
            
            _trackingService.TrackTimedEvent(data);
        }
    }
}
