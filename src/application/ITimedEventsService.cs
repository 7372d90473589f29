/*
 * Timed events service. It refreshes from configs and lists all, relevant, upcoming-or-active and
 * expired events. It also looks up one event by uuid and returns the active event on a parallel
 * track at a caller-given time.
 */
namespace fenlevio.application
{
    using System;
    using System.Collections.Generic;

    public interface ITimedEventsService : IInjectable
    {
        void RefreshFromConfigs();

        List<TimedEvent> GetAllEvents();
        TimedEvent GetTimedEvent(string timedEventUuid);

        List<TimedEvent> GetRelevantEvents();
        List<TimedEvent> GetUpcomingOrActiveEvents();
        List<TimedEvent> GetExpiredEvents();

        TimedEvent GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack track, DateTime now);
    }
}
