/*
 * Returns the mission that the active gameplay-track timed event creates. This happens only when
 * the missions config enables timed-event missions, an event is active at server time, and that
 * event's content is available. In every other case it returns null.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CreateGameplayTimedEventMissionCommand : BaseCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected ITimedEventsService _timedEventsService;
        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;
        [Inject]
        protected IDateTimeService _dateTimeService;

        public Mission Execute(RepeatableMissionConfig config)
        {
            Mission mission = null;

            // The config flag is checked first, so when it is off, neither the timed events
            // service nor the content model is queried.
            if (_configService.GetConfig<MissionsConfig>().recommendedMissions.repeatableMissions.isTimedEventMissionEnabled)
            {
                TimedEvent timedEvent = null;
                // Server time is used here, unlike the local time used for the daily challenge.
                var activeEvent = _timedEventsService.GetActiveEvent(
                    TimedEventConstants.ParallelTimedEventsTrack.Gameplay, _dateTimeService.Now(DateTimeType.Server));

                if (activeEvent != null)
                {
                    var isContentAvailable =
                        _timedEventsContentModel.IsContentAvailable(activeEvent.Type, activeEvent.config.contentId);
                    // An active event whose content is unavailable is treated the same as having
                    // no event.
                    if (isContentAvailable)
                    {
                        timedEvent = activeEvent;
                    }
                }

                if (timedEvent != null)
                {
                    // The event builds its own mission. Only the config's bucket and priority are
                    // passed in.
                    mission = timedEvent.CreateMission(config.bucket, config.priority);
                }
            }


            return mission;
        }
    }


}
