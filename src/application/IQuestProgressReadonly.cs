/*
 * Read-only quest progress. Current quests are read per QuestDifficulty, either as a read-only
 * dictionary or one at a time, alongside the jackpot amount, id and days played, a first auto-open
 * flag and the last quests dialog time.
 */
namespace fenlevio.application
{
    using System;
    using System.Collections.Generic;

    public interface IQuestProgressReadonly
    {
        IReadOnlyDictionary<QuestDifficulty, SingleQuestProgress> GetCurrentQuests();
        SingleQuestProgress GetCurrentQuest(QuestDifficulty difficulty);
        bool HasSeenFirstQuestInfoAutoOpen();
        int GetCurrentAmountForJackpot();
        string GetCurrentJackpotId();
        int GetDaysPlayedForCurrentJackpot();
        DateTime GetLastSeenQuestsDialog();
    }
}
