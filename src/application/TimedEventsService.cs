/*
 * Turns the timed event and league configs into TimedEvent models and sorts them into cached
 * lists. RefreshFromConfigs is the only method that fills the cached upcoming/active and expired
 * lists, so the getters and GetActiveEvent return empty results until it has run. Entries are
 * first filtered and sorted by start time. Each refresh then splits them by server time and user
 * level progress, and marks ended events as expired in user data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TimedEventsService : ITimedEventsService, IInjectable
    {
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected IDateTimeService _dateTimeService;
        
        /// <summary>
        /// These lists are readonly and refilled in place, so a list returned by the getters stays
        /// the same object and shows the result of the latest refresh.
        /// </summary>
        private readonly List<TimedEvent> _upcomingOrActiveEvents = new List<TimedEvent>();
        private readonly List<TimedEvent> _expiredEvents = new List<TimedEvent>();

        public TimedEventsService()
        {
            
        }

        /// <summary>
        /// Repeated on every refresh, so an event that is already expired gets a new expiry
        /// transaction each time.
        /// </summary>
        public void RefreshFromConfigs()
        {
            var sortedConfigTimedEvents = GetSortedTimedEventConfigs();
            var nowServer = _dateTimeService.Now(DateTimeType.Server);
            
            var upcomingOrActiveEventConfigs = new List<SbsTimedEventConfig>(sortedConfigTimedEvents.Count);
            var expiredEvents = new List<SbsTimedEventConfig>(sortedConfigTimedEvents.Count);
            
            foreach (var timedEventConfig in sortedConfigTimedEvents)
            {
                var endTime = DateTimeHelper.UnixTimeStampToDateTime(timedEventConfig.end);
                var showTime = DateTimeHelper.UnixTimeStampToDateTime(timedEventConfig.show);
                
                // The comparison is strict, so an event counts as expired at exactly its end time.
                // The show check is also strict, so at exactly the show time the event is not
                // listed yet.
                if (nowServer < endTime)
                {
                    // timed event is still upcoming or active
                    if (nowServer > showTime && IsProgressHighEnoughForEvent(timedEventConfig))
                    {
                        // event is active and this user has reached the specified level progress
                        // show it in the list of upcoming / active events
                        upcomingOrActiveEventConfigs.Add(timedEventConfig);
                    }

                    // if event is not 'active' yet (or not that relevant for the user because progress is too low)
                    // simply do nothing here, it stays in 'repo' and is skipped in all loops until it becomes active
                    // but we don't set it invalid because the progress might advance at a later point in time
                }
                else
                {
                    // timed event is expired
                    _userDataModel.ModifyProgress(new MarkTimedEventAsExpiredTransaction(timedEventConfig.id));
                    expiredEvents.Add(timedEventConfig);
                }
            }

            // Models are built only after all configs are classified, then swapped into the cached
            // lists.
            _upcomingOrActiveEvents.Clear();
            _expiredEvents.Clear();
            _upcomingOrActiveEvents.AddRange(upcomingOrActiveEventConfigs.ConvertAll(TimedEventFromConfig));
            _expiredEvents.AddRange(expiredEvents.ConvertAll(TimedEventFromConfig));
        }

        /// <summary>
        /// Builds fresh models from every filtered config, in start order, regardless of time or
        /// user progress; it does not use or change the cached lists.
        /// </summary>
        public List<TimedEvent> GetAllEvents()
        {
            var timedEvents = GetSortedTimedEventConfigs().ConvertAll(TimedEventFromConfig);
            return timedEvents;
        }

        /// <summary>
        /// Searches the raw config without the format, validation and applicability filters, so an
        /// id can resolve even if the sorted lists drop it. It returns null if no entry matches.
        /// </summary>
        public TimedEvent GetTimedEvent(string timedEventUuid)
        {
            TimedEvent retVal = null;
            var timedEventsConfig = _configService.GetConfig<SbsTimedEventsConfig>();

            List<SbsTimedEventConfig> concatenatedEvents = new List<SbsTimedEventConfig>(timedEventsConfig.events);
            concatenatedEvents.AddRange(timedEventsConfig.leagues);

            // Find returns the first match, and events are searched before leagues, so an event
            // wins over a league with the same id.
            var timedEventConfig = concatenatedEvents.Find(e => e.id == timedEventUuid);
            if (timedEventConfig != null)
            {
                retVal = TimedEventFromConfig(timedEventConfig);
            }
            
            return retVal;
        }

        /// <summary>
        /// The result is a new list, so adding to it leaves the cached lists unchanged. Expired
        /// entries follow all active ones.
        /// </summary>
        public List<TimedEvent> GetRelevantEvents()
        {
            var relevantEvents = new List<TimedEvent>(GetUpcomingOrActiveEvents()); // we also want to see leagues in the overview that are over if we havent had time to unclaimed rewards
            var expiredEvents = GetExpiredEvents();
            relevantEvents.AddRange(expiredEvents.FindAll((e) => e.HasUnclaimedRewards()));
            return relevantEvents;
        }

        public List<TimedEvent> GetUpcomingOrActiveEvents()
        {
            return _upcomingOrActiveEvents;
        }

        public List<TimedEvent> GetExpiredEvents()
        {
            return _expiredEvents;
        }

        /// <summary>
        /// The first entry on the track that is active at the given time wins. Because the list is
        /// in start order, that is the earliest-starting one. It returns null if none matches.
        /// </summary>
        public TimedEvent GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack track, DateTime now)
        {
            TimedEvent activeTimedEvent = null;

            for (int i = 0; i < _upcomingOrActiveEvents.Count; i++)
            {
                var timedEvent = _upcomingOrActiveEvents[i];
                if (timedEvent.Track == track && timedEvent.IsActive(now))
                {
                    activeTimedEvent = timedEvent;
                    break;
                }
            }

            return activeTimedEvent;
        }

        /// <summary>
        /// Leagues and events pass the same three checks, but leagues are validated with the flag
        /// set to true. Entries with a wrong format version or that do not apply to the A/B test
        /// config are skipped silently. Only entries that fail validation are logged.
        /// </summary>
        private List<SbsTimedEventConfig> GetSortedTimedEventConfigs()
        {
            var timedEventsConfig = _configService.GetConfig<SbsTimedEventsConfig>();
            var timedEventABTestsConfig = _configService.GetConfig<TimedEventABTestsConfig>();

            // filter all invalid entries and parse into temporary list
            var temporaryList = new List<SbsTimedEventConfig>(timedEventsConfig.leagues.Count + timedEventsConfig.events.Count);
            for (var i = 0; i < timedEventsConfig.leagues.Count; i++)
            {
                var entryConfig = timedEventsConfig.leagues[i];
                if (TimedEventConfigHelper.IsSbsTimedEventCorrectFormatVersion(entryConfig))
                {
                    if (TimedEventConfigHelper.IsSbsTimedEventConfigValid(entryConfig, true))
                    {
                        if (TimedEventConfigHelper.IsSbsTimedEventApplicable(entryConfig, timedEventABTestsConfig))
                        {
                            temporaryList.Add(entryConfig);
                        }
                    }
                    else
                    {
                        SBDebug.LogError($"SBS league config failed validation: {entryConfig.id}", null);
                    }
                }
            }
            for (var i = 0; i < timedEventsConfig.events.Count; i++)
            {
                var entryConfig = timedEventsConfig.events[i];
                if (TimedEventConfigHelper.IsSbsTimedEventCorrectFormatVersion(entryConfig))
                {
                    if (TimedEventConfigHelper.IsSbsTimedEventConfigValid(entryConfig, false))
                    {
                        if (TimedEventConfigHelper.IsSbsTimedEventApplicable(entryConfig, timedEventABTestsConfig))
                        {
                            temporaryList.Add(entryConfig);
                        }
                    }
                    else
                    {
                        SBDebug.LogError($"SBS event config failed validation: {entryConfig.id}", null);
                    }
                }
            }

            // List.Sort is not stable, so configs with equal start times can come out in any
            // order.
            temporaryList.Sort((a, b) => a.start.CompareTo(b.start));
            
            return temporaryList;
        }

        /// <summary>
        /// Progress is looked up by the config id, so the model carries this user's saved state for
        /// that event. It returns null for a null config or an unparseable type.
        /// </summary>
        private TimedEvent TimedEventFromConfig(SbsTimedEventConfig sbsTimedEventConfig)
        {
            if (sbsTimedEventConfig == null)
            {
                return null;
            }
            
            var currentProgress = _userDataModel.GetProgress().GetTimedEventsProgress().GetEntryForEventWithUUID(sbsTimedEventConfig.id);
            var timedEventType = TimedEventConfigHelper.ParseType(sbsTimedEventConfig.config.type);
            if (timedEventType == TimedEventConstants.Type.Invalid)
            {
                SBDebug.LogError("Could not parse timed event type: " + sbsTimedEventConfig.config.type, null);
                return null;
            }

            TimedEvent timedEvent;
            switch (timedEventType)
            {
                case TimedEventConstants.Type.TreasureHunt:
                    timedEvent = new TreasureHuntTimedEvent();
                    break;
                case TimedEventConstants.Type.Offer:
                    timedEvent = new OfferTimedEvent();
                    break;
                case TimedEventConstants.Type.Survival:
                    timedEvent = new SurvivalTimedEvent();
                    break;
                case TimedEventConstants.Type.DoubleAdWheel:
                    timedEvent = new DoubleAdWheelTimedEvent();
                    break;
                case TimedEventConstants.Type.DoubleLifeRefill:
                    timedEvent = new DoubleLifeRefillTimedEvent();
                    break;
                case TimedEventConstants.Type.Competition:
                    timedEvent = new CompetitionTimedEvent();
                    break;
                // This is reached by a type that parses to a valid value but has no case here. It
                // throws instead of returning null.
                default:
                    throw new UnityException("Cannot create TimedEvent Model for type: " + timedEventType);
            }
            
            timedEvent.id = sbsTimedEventConfig.id;
            timedEvent.startDate = DateTimeHelper.UnixTimeStampToDateTime(sbsTimedEventConfig.start);
            timedEvent.endDate = DateTimeHelper.UnixTimeStampToDateTime(sbsTimedEventConfig.end);
            timedEvent.progress = currentProgress;
            timedEvent.config = sbsTimedEventConfig.config;

            return timedEvent;
        }

        /// <summary>
        /// Compares the user's highest tier path with the unlock node city first, then level. For
        /// unlock city 2 level 5: a user at city 2 level 5 passes, city 1 level 9 fails, and city 3
        /// level 0 passes.
        /// </summary>
        private bool IsProgressHighEnoughForEvent(SbsTimedEventConfig timedEventConfig)
        {
            var isUserProgressHighEnough = false;

            var unlockAfterLevelStr = timedEventConfig.config.unlockAfterLevelNode;
            var unlockAfterLevelNode = NodePath.Parse(unlockAfterLevelStr);
            if (unlockAfterLevelNode.IsValid())
            {
                var highestUnlockedStep = _userDataModel.GetProgress().GetMaxTierPath();

                var userProgressHighEnough = highestUnlockedStep.City > unlockAfterLevelNode.city ||
                                             (highestUnlockedStep.City == unlockAfterLevelNode.city &&
                                              highestUnlockedStep.Level >= unlockAfterLevelNode.level);
                if (userProgressHighEnough)
                {
                    isUserProgressHighEnough = true;
                }
            }
            else
            {
                // An unparseable unlock path leaves the result false, so the event is never listed
                // as active for anyone.
                SBDebug.LogWarning($"Invalid unlock level path provided for timed events", $"{timedEventConfig.id} {unlockAfterLevelStr}");
            }

            return isUserProgressHighEnough;
        }
    }
}
