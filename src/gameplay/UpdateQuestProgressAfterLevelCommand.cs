/*
 * After a level, adds one played round to each current quest whose type counts every level, or
 * whose collected amount differs from the per-difficulty snapshot in QuestGameplayModel. That
 * snapshot must be filled for each current difficulty before the level, since it is read by key
 * here. Nothing runs while the quests feature flag is off.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.gameplay
{
	/// <summary>
	/// Takes care of updating quest progress after a level was finished.
	/// </summary>
	public class UpdateQuestProgressAfterLevelCommand : BaseCommand
	{
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected UserDataModel _userDataModel;
		[Inject] protected QuestGameplayModel _questGameplayModel;
		[Inject] protected IQuestQueries _questQueries;

		public UpdateQuestProgressAfterLevelCommand() { }

		public void Execute()
		{
			if (_featureFlags.quests)
			{
				IUserProgressReadonly progress = _userDataModel.GetProgress();
				IQuestProgressReadonly questProgress = progress.GetQuestProgress();
				IReadOnlyDictionary<QuestDifficulty, SingleQuestProgress> currentQuests = questProgress.GetCurrentQuests();
				foreach (var current in currentQuests)
				{
					SingleQuestProgress singleQuest = current.Value;
					Quest quest = singleQuest.quest;
					QuestType questType = quest.GetQuestType();
					bool shouldCountEveryLevel = _questQueries.ShouldCountRoundProgressEveryLevel(questType);
					QuestDifficulty currentDifficulty = current.Key;
					// The snapshot is taken before the level: if it was 5 and currentAmount is now
					// 7, the quest progressed and gets a round.
					int amountCollectedBeforeLevel = _questGameplayModel.questAmountCollectedBeforeLevel[currentDifficulty];
					int actualAmountCollectd = singleQuest.currentAmount;
					bool questAmountHasChangedAfterLevel = actualAmountCollectd != amountCollectedBeforeLevel;
					// At most one round is added per quest per call, even if both conditions hold.
					if (shouldCountEveryLevel || questAmountHasChangedAfterLevel)
					{
						// increase the rounds counted for this quest
						_userDataModel.ModifyProgress(new IncreaseRoundsPlayedOfQuestTransaction(currentDifficulty, 1));
					}
				}
			}
		}
	}
}
