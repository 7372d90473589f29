/*
 * At city startup, during the coffee rush qualification phase, this grants the qualification
 * reward once the player's furthest built node is itself the next blocker and the reward is still
 * unclaimed. It tracks the claim and grants the configured monument reward if there is one. It
 * then records the coffee rush through a progress transaction and refreshes the resource bar
 * timer, missions and city map. Last, it yields on the rewards dialog. Nothing happens outside the
 * qualification phase.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupCoffeeRushRewardCommand : AsyncCommand
    {
        [Inject] protected IDateTimeService _dateTimeService = null;
        [Inject] protected UserDataModel _userDataModel = null;
        [Inject] protected CityModel _cityModel = null;
        [Inject] protected ConfigService _configService = null;
        [Inject] protected AuxEnginesHolder _auxEnginesHolder = null;

        protected override IEnumerator Run()
        {
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            ICoffeeRushProgress userCoffeeRushProgress = userProgress.GetCoffeeRushProgress();
            bool isInQualificationPhase = CoffeeRushQueries.IsInQualificationPhase(userCoffeeRushProgress, _dateTimeService);
            if (isInQualificationPhase)
            {
                TierPath maxTierPath = _userDataModel.GetProgress().GetMaxTierPath();
                NodePath lastBuiltItemNodePath = maxTierPath.nodePath;
                NodePath nextBuildingNodePath = _cityModel.GetNextBlocker(lastBuiltItemNodePath, true);
                // The required level counts as completed when the next blocker found from the last
                // built node is that same node, compared with the path's Equals.
                bool hasCompletedRequiredLevel = lastBuiltItemNodePath.Equals(nextBuildingNodePath);

                bool hasClaimedQualificationReward = CoffeeRushQueries.HasClaimedQualificationReward(userCoffeeRushProgress);
                bool needsToClaimReward = !hasClaimedQualificationReward;

                if (hasCompletedRequiredLevel && needsToClaimReward)
                {
                    // Track it
                    _commandFactory.Get<TrackCoffeeRushActionCommand>().Execute(TrackCoffeeRushActionCommand.Action.RewardClaim);

                    // Claim monument and coffee rush rewards
                    CoffeeRushConfig coffeeRushConfig = _configService.GetConfig<CoffeeRushConfig>();
                    RewardItemConfig rewardMonumentLevel = coffeeRushConfig.monumentReward;

                    // The dialog list always starts with the coffee rush entry, whose amount is
                    // the configured duration; the monument entry is appended after it only when a
                    // monument reward is configured.
                    List<RewardItemConfig> rewardsForDialog = new List<RewardItemConfig>()
                    {
                        new RewardItemConfig()
                        {
                            type = RewardItemType.CoffeeRush.ToString(),
                            amount = coffeeRushConfig.coffeeDuration,
                        }
                    };

                    if (rewardMonumentLevel != null)
                    {
                        // The monument reward first goes through the available-reward calculation,
                        // and that result, not the raw config entry, is both claimed and shown in
                        // the dialog.
                        RewardItemConfig availableMonumentRewards = _commandFactory
                            .Get<CalculateAvailableRewardItemCommand>()
                            .Execute(rewardMonumentLevel);

                        ClaimRewardItemTrackingData rewardTrackData = new ClaimRewardItemTrackingData();

                        _commandFactory.Get<ClaimRewardItemCommand>().Execute(
                            availableMonumentRewards,
                            "coffee_rush",
                            string.Empty, // milestone is not used atm
                            false,
                            ref rewardTrackData);

                        rewardsForDialog.Add(availableMonumentRewards);
                    }

                    // Actual coffee rush claim
                    var transaction = new CreateNewCoffeeRushTransaction(_dateTimeService, coffeeRushConfig);
                    // The progress change is applied before the timer panel, missions and map are
                    // refreshed, so those refreshes run after the new coffee rush is recorded.
                    _userDataModel.ModifyProgress(transaction);

                    RewardsPanel.Config dialogConfig = new RewardsPanel.Config()
                    {
                        hasOpenBoxPhase = false,
                        titleText = L.Format(LocaKeys.COFFEE_RUSH_rewards_won),
                        descriptionText = L.Format(LocaKeys.COFFEE_RUSH_rewards_message),
                    };

                    // Update UI
                    IResourceBarEngine resourceBarEngine = _auxEnginesHolder.resourceBarEngine;
                    resourceBarEngine.SetupCoffeeRushTimerPanel();
                    _commandFactory.Get<UpdateMissionsCommand>().Execute();
                    _commandFactory.Get<UpdateCityMapCommand>().Execute();

                    // The coroutine yields on the modal rewards dialog command, so anything
                    // waiting on this command resumes only after that step completes.
                    yield return _commandFactory.Get<ShowModalDialogCommand<RewardsDialogRoot>>()
                        .ExecuteAsync(root => root.Configure(
                            rewardsForDialog,
                            L.Format(LocaKeys.COFFEE_RUSH_reward_header),
                            dialogConfig));
                }
            }
        }
    }
}
