/*
 * Looks up the event active on the gameplay track at the current server time and returns it when
 * it is a competition that meets the tournament condition. No event, an event of another type, or
 * a qualified player who has not committed all give null, which callers test for.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// Returns the active competition if the player is not qualified for its tournament or has committed to enter it.
    /// </summary>
    public class GetCurrentCollectingCompetitionTimedEventCommand : BaseCommand
    {
        [Inject]
        protected ITimedEventsService _timedEventsService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        public CompetitionTimedEvent Execute()
        {
            CompetitionTimedEvent activeCollectingCompetition = null;

            TimedEvent activeEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Gameplay, _dateTimeService.Now(DateTimeType.Server));
            // The type check guards the cast below, so only competition events reach it.
            if (activeEvent != null && activeEvent.Type == TimedEventConstants.Type.Competition)
            {
                CompetitionTimedEvent competitionEvent = (CompetitionTimedEvent)activeEvent;
                if (!competitionEvent.IsQualifiedForTournament() || competitionEvent.IsCommittedToEnterTournament())
                {
                    activeCollectingCompetition = competitionEvent;
                }
            }

            return activeCollectingCompetition;
        }
    }
}
