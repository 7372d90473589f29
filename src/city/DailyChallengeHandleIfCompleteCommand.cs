/*
 * Pays out a finished daily challenge. This happens only when the feature flag is on, the feature
 * is unlocked, the challenge is active and none of its nodes remain. The command grants the
 * reward, records the collection and refreshes the resource bar panel. It then waits for the
 * completion dialog and finally counts a repeatable mission.
 */
using fenlevio.application;
using fenlevio.foundation;
using System.Collections;

namespace fenlevio.city
{
	public class DailyChallengeHandleIfCompleteCommand : AsyncCommand
	{
		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected AuxEnginesHolder _auxScenesHolder;
		[Inject]
		protected IDateTimeService _dateTimeService;

		protected override IEnumerator Run()
		{
			if (_featureFlags.dailyChallenge &&
			    _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.DAILY_CHALLENGE))
			{
				IDailyChallengeInventoryReadonly dailyChallengeInventory = _userDataModel.GetInventory().GetDailyChallengeInventory();

				if (dailyChallengeInventory.IsActive(_dateTimeService.Now(DateTimeType.Local)) && dailyChallengeInventory.GetRemainingNodes().Count == 0)
				{
					IResourceBarEngine resourceBarRoot = _auxScenesHolder.resourceBarEngine;

					RewardItemConfig rewardItem = new RewardItemConfig();
					// The reward's boost type is mapped to a reward item type and stored as that
					// type's string name.
					rewardItem.type = RewardItemTypeHelper.FromBoostType(dailyChallengeInventory.GetReward().type).ToString();
					rewardItem.amount = dailyChallengeInventory.GetReward().count;

					ClaimRewardItemTrackingData claimTrackingData = new ClaimRewardItemTrackingData();
					// The challenge UUID is passed along with the reward, and the tracking data is
					// filled by reference.
					_commandFactory.Get<ClaimRewardItemCommand>().Execute(rewardItem, "daily_challenge", dailyChallengeInventory.GetUUID(), false, ref claimTrackingData);

					// The panel refresh and the dialog run after this transaction, so both see the
					// inventory after it has been modified.
					_userDataModel.ModifyInventory(new CollectDailyChallengeTransaction());

					resourceBarRoot.RefreshDailyChallengePanel();

					// Yields until the dialog command finishes, so the mission is completed only
					// after that.
					yield return _commandFactory.Get<ShowDailyChallengeCompleteDialogCommand>().ExecuteAsync();

					_commandFactory.Get<CompleteRepeatableMissionCommand>().Execute(MissionConfig.MissionType.DailyChallenge);
				}
			}
		}
	}
}
