/*
 * Rebuilds the gameplay snapshot of timed rewards at level start and returns the injected model.
 * The list is cleared first and then filled from the timed reward service, unless the level
 * belongs to a separate timed event map. When the coffeeRush flag is on, the level isn't mastered
 * and the player has an active coffee rush, the tier bonus items for the number of beaten levels
 * are resolved. Any timed rewards among those items are then added without duplicates.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.gameplay
{
    public class InitializeTimedRewardsGameplaySnapshotModelCommand : BaseCommand
    {
        [Inject] protected ITimedRewardService _timedRewardService;
        [Inject] protected TimedRewardsGameplaySnapshotModel _timedRewardsGameplaySnapshotModel;
        [Inject] protected ConfigService _configService;
        [Inject] protected UserDataModel _userDataModel;

        [Inject] protected FeatureFlags _featureFlags;

        public TimedRewardsGameplaySnapshotModel Execute(GameplayStartParameters data)
        {
            // Clearing first keeps rewards from a previous level from carrying over into this one.
            _timedRewardsGameplaySnapshotModel.availableRewards.Clear();

            // Levels from a separate timed event map get no timed rewards at all, neither from the
            // service nor from the coffee rush bonus.
            bool shouldAddRewards = !data.IsLevelFromSeperateTimedEventMap();
            if (shouldAddRewards)
            {
                List<TimedRewardType> rewardTypes = _timedRewardService.GetActiveRewardTypes();
                foreach (TimedRewardType rewardType in rewardTypes)
                {
                    // Service entries are copied as given, with no duplicate check, unlike the
                    // coffee rush entries below.
                    _timedRewardsGameplaySnapshotModel.availableRewards.Add(rewardType);
                }
            }

            if (_featureFlags.coffeeRush)
            {
                if (shouldAddRewards && !data.isMasteredLevel)
                {
                    IUserProgressReadonly userProgress = _userDataModel.GetProgress();
                    ICoffeeRushProgress coffeeRushProgress = userProgress.GetCoffeeRushProgress();
                    if (coffeeRushProgress.HasCoffeeRush())
                    {
                        CoffeeRushConfig config = _configService.GetConfig<CoffeeRushConfig>();
                        int numBeatenLevels = coffeeRushProgress.GetCoffeRushBeatenLevels();
                        RewardItemConfig[] bonus = config.GetCoffeeTierBonus(numBeatenLevels);
                        CalculateAvailableRewardItemCommand calculateAvailableRewardCommand =
                            _commandFactory.Get<CalculateAvailableRewardItemCommand>();

                        foreach (RewardItemConfig cr in bonus)
                        {
                            // Each bonus config goes through CalculateAvailableRewardItemCommand,
                            // and only the item it returns is inspected; rewards that aren't timed
                            // are ignored here.
                            RewardItemConfig availableReward = calculateAvailableRewardCommand.Execute(cr);

                            if (availableReward.IsTimedReward)
                            {
                                TimedRewardType timedRewardType = availableReward.GetTimedRewardType();
                                // Skips a reward type that the service, or an earlier bonus item,
                                // has already added.
                                if (!_timedRewardsGameplaySnapshotModel.availableRewards.Contains(timedRewardType))
                                {
                                    _timedRewardsGameplaySnapshotModel.availableRewards.Add(timedRewardType);
                                }
                            }
                        }
                    }
                }
            }

            return _timedRewardsGameplaySnapshotModel;
        }
    }
}
