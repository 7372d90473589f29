/*
 * Updates the progress of the quest of a given difficulty, looked up by the difficulty's ToString
 * value. One transaction raises the current amount, capped at the quest's neededAmountX, and
 * counts days played. The other raises rounds played.
 */
namespace fenlevio.application
{
    using UnityEngine;

    public class IncreaseCurrentAmountOfQuestTransaction : BaseProgressTransaction
    {
        private readonly QuestDifficulty _difficulty;
        private readonly int _amount;
        private readonly IDateTimeService _dateTimeService;

        public IncreaseCurrentAmountOfQuestTransaction( QuestDifficulty difficulty, int amount, IDateTimeService dateTimeService )
        {
            _difficulty = difficulty;
            _amount = amount;
            _dateTimeService = dateTimeService;
        }

        public override void Execute( UserProgress progress )
        {
            var questProgress = progress.questProgress;

            var singleQuestProgress = questProgress.currentQuests[ _difficulty.ToString() ];
            singleQuestProgress.currentAmount += _amount;

            var neededAmountForComparison = singleQuestProgress.quest.neededAmountX;

            // Example: needed 10, current 8 and amount 5 give 13, which is clamped to 10. No lower
            // bound is applied.
            if ( singleQuestProgress.currentAmount > neededAmountForComparison )
            {
                singleQuestProgress.currentAmount = neededAmountForComparison;
            }

            var now = this._dateTimeService.Now( DateTimeType.Monotonic );
            var lastProgressMade = questProgress.lastTimeProgressWasMade;

            // This is the midnight that starts the day after the last progress. Example: last
            // progress at 23:50 on day D and now at 00:10 on day D+1 is past that midnight, so one
            // day is counted. A gap of several days still counts only one.
            var nextDay = lastProgressMade.Date.AddDays( 1 );

            if ( now > nextDay )
            {
                questProgress.daysPlayedForCurrentJackpot++;
            }
            
            // Stored on every call, so the next day check always measures from the latest
            // progress.
            questProgress.lastTimeProgressWasMade = now;
        }
    }

    public class IncreaseRoundsPlayedOfQuestTransaction : BaseProgressTransaction
    {
        private readonly QuestDifficulty _difficulty;
        private readonly int _amount;

        public IncreaseRoundsPlayedOfQuestTransaction( QuestDifficulty difficulty, int amount = 1 )
        {
            _difficulty = difficulty;
            _amount = amount;
        }

        public override void Execute( UserProgress progress )
        {
            var questProgress = progress.questProgress;
            var singleQuestProgress = questProgress.currentQuests[ _difficulty.ToString() ];
            singleQuestProgress.roundsPlayed += _amount;
        }
    }
}
