/*
 * Quest queries: the remaining wait time for a quest's progress, and whether a QuestType counts
 * round progress every level.
 */
namespace fenlevio.application
{
    using System;

    public interface IQuestQueries : IInjectable
    {
        TimeSpan GetRemainingWaitTime(SingleQuestProgress questProgress);
        bool ShouldCountRoundProgressEveryLevel(QuestType questType);
    }
}
