/*
 * Tells the results screen whether a node belongs to the current daily challenge. A new item is
 * returned in every case. Its fields keep their defaults unless the feature is flagged on,
 * unlocked and active. In that case the item reports whether the node is among the remaining
 * nodes, along with the current objective index.
 */
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.city;

namespace fenlevio.city
{
	public class GetIfLevelInDailyChallengeCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected IDateTimeService _dateTimeService;

		public GameplayResultsParameters.DailyChallengeItem Execute(NodePath nodePath)
		{
			IDailyChallengeInventoryReadonly dailyChallengeInventory = _userDataModel.GetInventory().GetDailyChallengeInventory();
			GameplayResultsParameters.DailyChallengeItem dailyChallengeItem = new GameplayResultsParameters.DailyChallengeItem();

			if (_featureFlags.dailyChallenge && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) &&
			    dailyChallengeInventory.IsActive(_dateTimeService.Now(DateTimeType.Local)))
			{
				dailyChallengeItem.wasItemFound = dailyChallengeInventory.GetRemainingNodes().Contains(nodePath);
				dailyChallengeItem.objectiveIndex = dailyChallengeInventory.GetObjective();
			}

			return dailyChallengeItem;
		}
	}
}
