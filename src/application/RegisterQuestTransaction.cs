/*
 * Creates a quest of a given difficulty and stores it as the current quest for that difficulty.
 * The start time is either now, now plus the configured cooldown, or an explicit override. Amounts
 * start at zero, and the player's current city is recorded.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
    public class RegisterQuestTransaction : BaseProgressTransaction
    {
        private readonly Quest _quest;
        private readonly QuestDifficulty _difficulty;
        private readonly QuestConfig _questConfig;
        private readonly IDateTimeService _dateTimeService;
        private readonly bool _isStartingNow;
        private readonly List<RewardItemConfig> _rewards;

        /// <summary>
        /// Only the second constructor sets this. When it is true, the override wins over both the
        /// now rule and the cooldown rule.
        /// </summary>
        private readonly bool _isOverridingStartTime;
        private readonly DateTime _startTimeOverride;

        public RegisterQuestTransaction(
            Quest quest, QuestDifficulty difficulty, QuestConfig questConfig,
            IDateTimeService dateTimeService,
            List<RewardItemConfig> rewards,
            bool isStartingNow = false)
        {
            _quest = quest;
            _difficulty = difficulty;
            _questConfig = questConfig;
            _dateTimeService = dateTimeService;
            _isStartingNow = isStartingNow;
            _rewards = rewards;
        }

        public RegisterQuestTransaction(
            Quest quest, QuestDifficulty difficulty, QuestConfig questConfig,
            IDateTimeService dateTimeService,
            List<RewardItemConfig> rewards,
                DateTime startTimeOverride)
            : this(quest, difficulty, questConfig, dateTimeService, rewards, false)
        {
            _startTimeOverride = startTimeOverride;
            _isOverridingStartTime = true;
        }

        public override void Execute(UserProgress progress)
        {
            var startTime = _dateTimeService.Now(DateTimeType.Monotonic);

            if (_isOverridingStartTime)
            {
                startTime = _startTimeOverride;
            }
            else if (!_isStartingNow)
            {
                // AddHours treats the cooldown as hours. Example: with now at 10:00 and a cooldown
                // of 2, the start is 12:00; isStartingNow keeps it at 10:00.
                var creationDelay = _questConfig.GetCooldown(_difficulty);
                startTime = startTime.AddHours(creationDelay);
            }

            var questProgress = new SingleQuestProgress
            {
                quest = _quest,
                currentAmount = 0,
                lastSeenAmount = 0,
                difficulty = _difficulty,
                startTime = startTime,
                rewards = _rewards,
            };

            var userProgress = progress.questProgress;
            // The key is the difficulty's string name, so a second quest of the same difficulty
            // replaces the first.
            userProgress.currentQuests[_difficulty.ToString()] = questProgress;

            var currentCity = progress.GetWorldProgress().GetCurrentCity(); // Don't use the CitydataLoader here, because it is not loaded yet. And you don't want it to be loaded if possible.
            questProgress.startedInCity = currentCity;
        }
    }
}
