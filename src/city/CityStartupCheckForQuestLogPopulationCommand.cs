/*
 * Fills an empty quest log on city startup. Nothing happens when the quest feature flag is off,
 * when the daily challenge is active at local time, when any current quest exists, or when the
 * user has not reached the configured unlock level. Otherwise one new quest per difficulty is
 * registered, each with a randomly chosen reward set filtered by availability. A random jackpot is
 * then registered with no carry-over, and the city quests button is refreshed unless the map UI is
 * in use.
 */
using System.Collections.Generic;
using System;
using fenlevio.application;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.city
{
    public class CityStartupCheckForQuestLogPopulationCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        [Inject]
        protected IDateTimeService _dateTimeService { get; set; }

        [Inject]
        protected FeatureFlags _featureFlags { get; set; }

        [Inject]
        protected ConfigService _configService { get; set; }

        [Inject]
        protected MapUIModel _mapUIModel { get; set; }

        public void Execute()
        {
            IUserInventoryReadonly userInventoryReadonly = _userDataModel.GetInventory();
            DateTime now = _dateTimeService.Now(DateTimeType.Local);
            bool isChallengePhaseActive = userInventoryReadonly.GetDailyChallengeInventory().IsActive(now);
            
            // While the daily challenge phase is active the log is not populated, even when it is
            // empty.
            if(_featureFlags.quests && !isChallengePhaseActive)
            {
                IUserProgressReadonly userProgress = _userDataModel.GetProgress();
                IQuestProgressReadonly questProgress = userProgress.GetQuestProgress();
                IReadOnlyDictionary<QuestDifficulty, SingleQuestProgress> currentQuests = questProgress.GetCurrentQuests();

                // A log holding even one quest is left untouched, so population happens only from
                // a fully empty state.
                bool hasQuests = currentQuests.Count != 0;

                var config = _configService.GetConfig<QuestConfig>();
                var unlockLevel = config.unlockLevel;
                bool qualifiesForHugeQuestLogExtension = _commandFactory.Get<IsUserProgressHighEnoughCommand>().Execute(
                    unlockLevel
                );
                
                if(!hasQuests)
                {
                    if(qualifiesForHugeQuestLogExtension)
                    {
                        var enumValues = EnumUtils.GetValues<QuestDifficulty>();
                        foreach(var difficulty in enumValues)
                        {
                            Quest newQuest = _commandFactory.Get<GetNewQuestCommand>().Execute(difficulty);
                            // A difficulty that yields no quest is skipped, and the remaining
                            // difficulties are still registered.
                            if(newQuest != null)
                            {
                                // Each difficulty rolls its own reward id, and the items are
                                // filtered before being stored in the transaction.
                                string questRewardId = config.GetRandomRewardForDifficulty(difficulty);
                                List<RewardItemConfig> rewards = config.GetRewards(questRewardId);
                                var q = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
                                List<RewardItemConfig> result = q.Execute(rewards);
                                
                                var registerQuestTransaction = new RegisterQuestTransaction(newQuest, difficulty, config, _dateTimeService, result);
                                _userDataModel.ModifyProgress(registerQuestTransaction);
                            }
                        }                      
                        
                        {
                            // This block runs after the loop however many quests were registered.
                            // The jackpot starts with a carry-over of 0, unlike the claim path,
                            // which passes the surplus.
                            var jackpotsCount = config.jackpots.Count;
                            var jackpotIndex = UnityEngine.Random.Range(0, jackpotsCount);
                            var jackpotId = config.jackpots[jackpotIndex].id;
                            var registerJackpotTransaction = new RegisterJackpotTransaction(jackpotId, _dateTimeService,0);
                            _userDataModel.ModifyProgress(registerJackpotTransaction);

                            // The city quests button is refreshed directly only when the map UI is
                            // not in use.
                            if (!_mapUIModel.IsUsingMapUI)
                            {
                                SceneRoot.GetInstance<CityUIRoot>().UpdateQuestsButton();
                            }
                        }
                    }
                }
            }
        }

    }
}
