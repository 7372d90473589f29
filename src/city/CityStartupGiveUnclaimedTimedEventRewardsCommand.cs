/*
 * At city startup, this first shows the competition screen for an active competition whose
 * qualification threshold the player has just crossed. It then walks every expired timed event.
 * Expired competitions with unclaimed rewards get the competition screen when their content is
 * available. Every other expired event has its uncollected rewards claimed one at a time, each
 * followed by a rewards dialog. Each screen is awaited before the next step, so they appear one
 * after another.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupGiveUnclaimedTimedEventRewardsCommand : AsyncCommand
    {
        [Inject] protected ITimedEventsService _timedEventsService = null;
        [Inject] protected IDateTimeService _dateTimeService = null;
        [Inject] protected TimedEventsContentModel _timedEventsContentModel = null;

        protected override IEnumerator Run()
        {
            TimedEvent activeEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Gameplay, _dateTimeService.Now(DateTimeType.Server));

            // Only an active event of competition type on the gameplay track, looked up at server
            // time, can trigger the qualification screen.
            if (activeEvent != null && activeEvent.Type == TimedEventConstants.Type.Competition)
            {
                if (_timedEventsContentModel.IsGeneralCompetitionContentAvailable() && _timedEventsContentModel.IsContentAvailable(activeEvent.Type, activeEvent.config.contentId))
                {
                    // The direct cast depends on the competition type check above matching a
                    // CompetitionTimedEvent instance.
                    CompetitionTimedEvent competitionEvent = (CompetitionTimedEvent)activeEvent;
                    ITimedEventCompetitionProgressReadonly competitionProgress = competitionEvent.progress.GetCompetitionProgress();
                    int currentResourceAmount = competitionProgress.GetCompetitionResourceAmount();
                    int lastSeenAmount = competitionProgress.GetLastSeenCompetitionResourceAmount();
                    int qualificationAmount = competitionEvent.config.competitionConfig.qualificationResourceAmount;

                    // The screen shows only when the threshold was crossed since the player last
                    // saw the amount. With threshold 50, last seen 40 and current 55 it shows.
                    // With last seen 50, or with current 45, it does not.
                    if (lastSeenAmount < qualificationAmount && qualificationAmount <= currentResourceAmount)
                    {
                        yield return _commandFactory.Get<ShowTimedEventCompetitionCommand>().ExecuteAsync(competitionEvent);
                    }
                }
            }

            List<TimedEvent> expiredEvents = _timedEventsService.GetExpiredEvents();

            foreach (TimedEvent timedEvent in expiredEvents)
            {
                if (timedEvent.Type == TimedEventConstants.Type.Competition)
                {
                    // The as-cast with the null check below skips competition-typed events that
                    // are not CompetitionTimedEvent instances.
                    CompetitionTimedEvent competitionEvent = (timedEvent as CompetitionTimedEvent);
                    if (competitionEvent != null && competitionEvent.HasUnclaimedRewards())
                    {
                        if (_timedEventsContentModel.IsGeneralCompetitionContentAvailable() && _timedEventsContentModel.IsContentAvailable(timedEvent.Type, timedEvent.config.contentId))
                        {
                            yield return _commandFactory.Get<ShowTimedEventCompetitionCommand>().ExecuteAsync(competitionEvent);
                        }
                    }
                }
                else
                {
                    bool mayHasUncollectedReward = true;
                    // The loop repeats until GetFirstUncollectedReward returns null, so each claim
                    // below must mark its reward as collected. Three pending rewards give three
                    // claims and three dialogs.
                    while(mayHasUncollectedReward)
                    {
                        TimedEventRewards rewardConfig
                            = timedEvent.GetFirstUncollectedReward();
                        if (rewardConfig != null)
                        {
                            SBDebug.AddBreadcrumb("CITY STARTUP: Claim uncollected rewards of timed event: " + timedEvent.id);

                            // Claim reward
                            var availableRewards = _commandFactory
                                .Get<CalculateAvailableRewardItemCommand>()
                                .Execute(rewardConfig.rewards);
                            // The calculated available rewards are what get claimed, while the
                            // dialog below is configured with the reward config's own list.
                            _commandFactory.Get<ClaimTimedEventRewardsCommand>().Execute(timedEvent, rewardConfig.id, availableRewards);

                            // Show reward UI

                            string infoText;
                            // Completion is checked after the claim, so a claim that completes the
                            // event picks the final-reward text. Otherwise the text includes the
                            // number of treasure hunt levels beaten.
                            if (timedEvent.IsComplete())
                            {
                                infoText = L.Format(LocaKeys.EVENT_treasurehunt_reward_description_last);
                            }
                            else
                            {
                                int levels = timedEvent.progress.GetTreasureHuntProgress().GetNumLevelsBeaten();

                                infoText = L.Format(LocaKeys.EVENT_treasurehunt_reward_description,
                                    levels);
                            }

                            string titleText = L.Format(LocaKeys.EVENT_treasurehunt_reward_header);

                            RewardsPanel.Config config = new RewardsPanel.Config()
                            {
                                titleText = L.Format(LocaKeys.EVENT_treasurehunt_reward_won),
                                descriptionText = infoText,
                            };

                            yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>()
                                .ExecuteAsync(root => root.Configure(rewardConfig.rewards, titleText, config));
                        }
                        else
                        {
                            mayHasUncollectedReward = false;
                        }
                    }
                }
            }
        }
    }
}
