using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
	/// <summary>
	/// Updates all the available rewards in all the active quests after an event that may have changed the amount 
	/// of rewards given on free rewards, so that UserDataModel is up to date.
	/// </summary>
	public class UpdateAvailableRewardsInActiveQuestsCommand : BaseCommand
	{
		[Inject] protected IQuestCityQueries _questCityQueries;
		[Inject] protected UserDataModel _userDataModel;
		public UpdateAvailableRewardsInActiveQuestsCommand() { }

		/// <summary>
		/// Does nothing unless quests are enabled and at least one is active.
		/// </summary>
		public void Execute()
		{
			if (_questCityQueries.HasQuests())
			{
				IUserProgressReadonly progress = _userDataModel.GetProgress();
				IQuestProgressReadonly questProgress = progress.GetQuestProgress();

				IReadOnlyDictionary<QuestDifficulty, SingleQuestProgress> currentQuests = questProgress.GetCurrentQuests();
				foreach (var current in currentQuests)
				{
					SingleQuestProgress singleQuest = current.Value;
					// Each quest gets its own command instance, and each result is written as a
					// separate transaction keyed by the quest's difficulty.
					CalculateAvailableRewardItemCommand commandCalculate = _commandFactory.Get<CalculateAvailableRewardItemCommand>();
					List<RewardItemConfig> available = commandCalculate.Execute(singleQuest.rewards);
					_userDataModel.ModifyProgress(new UpdateAvailableRewardsInQuestTransaction(singleQuest.difficulty, available));
				}
			}
		}
	}
}
