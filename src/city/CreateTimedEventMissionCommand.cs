/*
 * Builds a timed-event mission from a repeatable mission config, or returns null. A mission is
 * made only when the timed-events feature flag and the missions config switch are both on, an
 * event is active at the current server time, its content has a basic theme description config, it
 * is a treasure hunt, and not all of its level nodes are beaten. The mission takes bucket and
 * priority from the config, counts levels beaten against the level-node count, and expires at the
 * event's end date in server time.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CreateTimedEventMissionCommand : BaseCommand
    {
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected ITimedEventsService _timedEventsService;
        [Inject] protected TimedEventsContentModel _timedEventsContentModel;
        [Inject] protected IDateTimeService _dateTimeService;

        public Mission Execute(RepeatableMissionConfig config)
        {
            Mission mission = null;

            bool isTimedEventMissionEnabled = _configService.GetConfig<MissionsConfig>().recommendedMissions.repeatableMissions.isTimedEventMissionEnabled;
            if (_featureFlags.timedEvents && isTimedEventMissionEnabled)
            {
                TimedEvent activeEvent = _timedEventsService.GetActiveEvent(_dateTimeService.Now(DateTimeType.Server));
                TimedEvent validActiveEvent = null;

                // An active event without the theme description config is treated as if no event
                // were active.
                if (activeEvent != null)
                {
                    var hasBasicThemeDescriptionConfig = _timedEventsContentModel.HasBasicThemeDescriptionConfig(activeEvent.config.contentId);
                    if (hasBasicThemeDescriptionConfig)
                    {
                        validActiveEvent = activeEvent;
                    }
                }

                if (validActiveEvent != null)
                {
                    if (validActiveEvent.type == TimedEventConstants.Type.TreasureHunt)
                    {
                        int numLevelsBeaten = validActiveEvent.progress.GetTreasureHuntProgress().GetNumLevelsBeaten();
                        int maxNumLevels = validActiveEvent.config.treasureHuntConfig.levelNodes.Count;

                        // Example: 3 of 5 levels beaten gives progress 3/5; at 5 of 5 no mission
                        // is made and null is returned.
                        if (numLevelsBeaten < maxNumLevels)
                        {
                            mission = new Mission();
                            mission.type = Mission.Type.TimedEvent;
                            mission.bucket = config.bucket;
                            mission.priority = config.priority;
                            mission.progress.collected = numLevelsBeaten;
                            mission.progress.needed = maxNumLevels;
                            mission.timedEvent.eventId = validActiveEvent.uuid;
                            mission.timedEvent.contentId = validActiveEvent.config.contentId;
                            mission.expirationDate.date = validActiveEvent.endDate;
                            mission.expirationDate.type = DateTimeType.Server;
                        }
                    }
                }
            }

            return mission;
        }
    }
}
