/*
 * Claims the rewards of one finished quest, replaces that quest and shows what was granted. Run
 * filters the quest's rewards and claims them under a tracking source derived from the quest
 * difficulty. It tracks the finish while the old quest data is still at hand, then asks
 * ReplaceQuestCommand for a new quest of the same difficulty. Finally it awaits the rewards
 * dialog.
 */
using System.Collections;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{

    public class ClaimQuestRewardsCommand : BaseAsyncCommand
    {
        [Inject]
        protected UserDataModel _userDataModel { get; set; }

        public UnityEngine.Coroutine ExecuteAsync(SingleQuestProgress questProgress)
        {
            return StartCoroutine(Run(questProgress));
        }

        private IEnumerator Run(SingleQuestProgress questProgress)
        {
            var dialogConfig = new RewardsPanel.Config()
            {
                hasOpenBoxPhase = false,
                titleText = L.Format(LocaKeys.QUESTS_quest_reward_title),
                descriptionText = L.Format(LocaKeys.QUESTS_quest_reward_description),
            };

            var calculateAvailableRewardItemCommand = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
            // Only the items returned by CalculateAvailableRewardItemCommand are claimed and
            // shown, not the raw questProgress.rewards list.
            var rewards = calculateAvailableRewardItemCommand.Execute(questProgress.rewards);

            ClaimRewardItemTrackingData trackingDeltas = new ClaimRewardItemTrackingData();
            
            string source = GetTrackingSourceForQuestDifficulty(questProgress);
            _commandFactory.Get<ClaimRewardItemCommand>().Execute(rewards, source, questProgress.quest.questId, false, ref trackingDeltas);

            // Tracking runs before the replacement, so it reports the quest that was just
            // finished.
            _commandFactory.Get<TrackQuestActionCommand>().Execute(TrackQuestActionCommand.Action.FinishQuest, questProgress);
            // The boolean result of the replacement is not checked; the dialog opens whether or
            // not a new quest was registered.
            _commandFactory.Get<ReplaceQuestCommand>().Execute(questProgress.difficulty);

            yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>().ExecuteAsync(
                (root) =>
                    root.Configure(
                        rewards
                        , L.Format(LocaKeys.QUESTS_quest_reward_header)
                        , dialogConfig
                        , null
                    )
            );
        }

        /// <summary>
        /// Maps each difficulty to its tracking source. A difficulty not listed logs a warning and
        /// falls back to the easy source, so the result is never null.
        /// </summary>
        private static string GetTrackingSourceForQuestDifficulty(SingleQuestProgress questProgress)
        {
            string source = null;
            switch (questProgress.difficulty)
            {
                case QuestDifficulty.Easy:   { source = "quest_easy";   break; }
                case QuestDifficulty.Medium: { source = "quest_medium"; break; }
                case QuestDifficulty.Hard:   { source = "quest_hard";   break; }
                default: 
                {
                    SBDebug.LogWarning("Undefined tracking constant for difficulty: " + questProgress.difficulty);
                    source = "quest_easy"; 
                    break;
                }
            }
            return source;
        }
    }
}
