/*
 * At city startup, opens the quest dialog when quests exist and either the dialog has not yet been
 * shown at app start or a current quest has reached its target. The run yields on the dialog
 * command, so it finishes only after that command does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class CityStartupAutoOpenQuestDialogCommand : AsyncCommand {
        //dependencies
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected QuestModel _questModel;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected IQuestCityQueries _questCityQueries;

        protected override IEnumerator Run() {
            if (_questCityQueries.HasQuests()) {
                bool hasApplicationStartAutoOpen = !_questModel.hasShownAppStartQuestDialog;
                bool hasCompletedQuest = HasCompletedQuestReadyToShow();
                if (hasApplicationStartAutoOpen || hasCompletedQuest) {
                    // Set before showing, even when only a completed quest triggered the dialog,
                    // so the app-start auto open happens at most once for this QuestModel.
                    _questModel.hasShownAppStartQuestDialog = true;
                    yield return _commandFactory.Get<ShowQuestDialogCommand>().ExecuteAsync();
                }
            }
        }


        /// <summary>
        /// Checks whether the user has any completed quest that will be shown in the quest dialog
        /// </summary>
        private bool HasCompletedQuestReadyToShow() {
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            IQuestProgressReadonly questProgress = userProgress.GetQuestProgress();
            IReadOnlyDictionary<QuestDifficulty, SingleQuestProgress> currentQuests = questProgress.GetCurrentQuests();
            foreach (KeyValuePair<QuestDifficulty, SingleQuestProgress> kvp in currentQuests) {
                SingleQuestProgress singleQuestProgress = kvp.Value;
                Quest quest = singleQuestProgress.quest;
                int neededAmount = quest.neededAmountX;
                int currentAmount = singleQuestProgress.currentAmount;
                // A quest counts as done once currentAmount reaches neededAmountX. With 10 needed,
                // 10 or 12 counts and 9 does not, and a target of 0 is done at once. The first
                // done quest ends the scan.
                bool questIsDone = currentAmount >= neededAmount;
                if (questIsDone) {
                    return true;
                }
            }
            return false;
        }
    }
}
