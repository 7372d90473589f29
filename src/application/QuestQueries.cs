/*
 * Answers two read-only quest questions: how long until a quest's start time on the monotonic
 * clock, and which quest types count round progress on every level.
 */
using System;
using fenlevio.application;
using fenlevio.city;


namespace fenlevio.application {
    public class QuestQueries : IQuestQueries, IInjectable {
        [Inject] protected IDateTimeService _dateTimeService;

        public QuestQueries() { }

        public TimeSpan GetRemainingWaitTime(SingleQuestProgress questProgress) {
            var now    = _dateTimeService.Now(DateTimeType.Monotonic);
            // The result is positive while the quest is waiting and zero or negative once it has
            // started. For example, start 10:05 and now 10:00 gives five minutes.
            var result = questProgress.startTime - now;
            return result;
        }

        public bool ShouldCountRoundProgressEveryLevel(QuestType questType) {
            // Unlisted types, such as MakeXPoints, return false.
            var result = questType switch
            {
                QuestType.BeatXLevelsInTierOrHigher => true,
                QuestType.SpinAnyWheelXAmount => true,
                QuestType.DoAnAmountOfXCoins => true,
                QuestType.DoXTimesCityRelated => true,
                _ => false
            };
            return result;
        }
    }
}
