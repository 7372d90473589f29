/*
 * Marks a completed level as done for the daily challenge. This happens only when the feature flag
 * is on, the feature is unlocked and the challenge is active at local time. It then tracks one
 * daily challenge item as income, but only if the removal actually shortened the list of remaining
 * nodes.
 */
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class DailyChallengeLevelCompleteCommand : BaseCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected IDateTimeService _dateTimeService;
		[Inject]
		protected ITrackingService _trackingService;


		public DailyChallengeLevelCompleteCommand() : base()
		{
		}


		public void Execute(NodePath nodePath, string roundId)
		{
			IDailyChallengeInventoryReadonly dailyChallengeInventory = _userDataModel.GetInventory().GetDailyChallengeInventory();
			if (_featureFlags.dailyChallenge &&
			    _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE) &&
			    dailyChallengeInventory.IsActive(_dateTimeService.Now(DateTimeType.Local))) {
				// Both counts come from the same readonly inventory reference taken before the
				// transaction. The comparison therefore depends on that reference showing the
				// modified state.
				int oldNumberOfDailyChallengeItems = dailyChallengeInventory.GetRemainingNodes().Count;

				_userDataModel.ModifyInventory(new RemoveDailyChallengeRemainingLevelTransaction(nodePath));

				int newNumberOfDailyChallengeItems = dailyChallengeInventory.GetRemainingNodes().Count;

				// If the completed level was not among the remaining nodes, the two counts stay
				// equal and no income is tracked.
				if (oldNumberOfDailyChallengeItems > newNumberOfDailyChallengeItems) {
					_trackingService.TrackIncome("daily_challenge_item", 1, 1, "level", roundId);
				}
			}
		}
	}
}
