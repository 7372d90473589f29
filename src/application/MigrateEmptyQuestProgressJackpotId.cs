/*
 * Migration from format 9 to 10 that resets quest progress when quests exist but no current
 * jackpot id is set.
 */
using UnityEngine;

namespace fenlevio.application {
    public class MigrateEmptyQuestProgressJackpotId : BaseMigration<UserProgress> {

        public override int FromFormatVersion => 9;
        public override int ToFormatVersion => 10;

        public override void Execute(UserProgress data) {
            // Resets the quest list, the first-info auto-open flag and both jackpot counters.
            // Progress with no quests, or with a jackpot id, is left untouched.
            if (data.questProgress.currentJackpotId == null && data.questProgress.currentQuests.Count > 0) {
                data.questProgress.currentQuests.Clear();
                data.questProgress.hasSeenFirstQuestInfoAutoOpen = false;
                data.questProgress.currentAmountForJackpot = 0;
                data.questProgress.daysPlayedForCurrentJackpot = 0;
            }
        }
    }
}
