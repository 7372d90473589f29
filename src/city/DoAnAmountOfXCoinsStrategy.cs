/*
 * Judges whether an earn-coins or spend-coins quest can be completed and picks levels to suggest
 * for it. The constructor builds a table that gives, for each number of beaten tiers, the
 * tier-reward coins a level can still pay out. Earn quests sum that table over all city levels
 * until the needed amount is reached. Spend quests compare only against the coins the player holds
 * now. GetMatchingLevels filters unlocked, not mastered levels and then applies current-tier
 * filters in an order that depends on the sub-quest.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
    public class DoAnAmountOfXCoinsStrategy : QuestStrategyBase
    {
        private readonly CityModel _cityModel;
        /// <summary>
        /// Indexed by tiers beaten, from 0 to the number of tier rewards inclusive.
        /// </summary>
        private readonly int[] _remainingRewardsBasedOnBeatenTiers;
        private readonly UserDataModel _userDataModel;

        public DoAnAmountOfXCoinsStrategy(
            CityModel cityModel,
            ConfigService configService,
            UserDataModel userDataModel
        )
        {
            _cityModel = cityModel;

            _type = QuestType.DoAnAmountOfXCoins;
            _userDataModel = userDataModel;

            var levelTierRewardsConfig = configService.GetConfig<BalancingGeneralConfig>();
            List<LevelTierRewards> rewards = levelTierRewardsConfig.GetAllRewards();
            // The extra slot lets a level with every tier beaten index the table; it holds 0.
            _remainingRewardsBasedOnBeatenTiers = new int[rewards.Count + 1];
            for (int i = 0; i < _remainingRewardsBasedOnBeatenTiers.Length; i++)
            {
                int coinsForThisBeatenCount = 0;
                // Entry i sums the coins of the first Count-i tiers. With tier coins 10, 20 and
                // 30, the table becomes 60, 30, 10, 0.
                for (int index = 0; index < rewards.Count - i; index++)
                {
                    coinsForThisBeatenCount += rewards[index].coins;
                }

                _remainingRewardsBasedOnBeatenTiers[i] = coinsForThisBeatenCount;
            }

            // add last empty entry for safety
            _remainingRewardsBasedOnBeatenTiers[rewards.Count] = 0;
        }

        public override bool CanTrigger(Quest quest)
        {
            var subQuestType = quest.GetSubQuestType<CoinsActionSubQuestType>();
            var coins = quest.neededAmountX;
            switch (subQuestType)
            {
                case CoinsActionSubQuestType.Earn:
                    return IsEarnCoinsPlayable(coins);
                case CoinsActionSubQuestType.Spend:
                    return IsSpendCoinsPlayable(coins);
                // Any other sub-quest type is logged as an error and never triggers.
                default:
                    {
                        SBDebug.LogError("Undefined is playable methode for subquest: " + subQuestType);
                        return false;
                    }
            }
        }

        public override List<LevelNodeConfig> GetMatchingLevels(Quest quest)
        {
            var builder = new FilterSet<LevelNodeConfig>();

            builder.Add(new IsUnlockedLevelNodeFilter(_cityModel).AllowEmptyResult());
            builder.Add(new NotMasteredLevelNodeFilter(_cityModel).AllowEmptyResult());

            var subQuestType = quest.GetSubQuestType<CoinsActionSubQuestType>();
            // Earn adds the tier filters in the order 1, 2, 3 and Spend in the order 3, 2, 1; any
            // other sub-quest type adds no tier filter.
            switch (subQuestType)
            {
                case CoinsActionSubQuestType.Earn:
                {
                    // not mastered and current tier (1-3)
                    builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
                    builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
                    builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
                    break;
                }

                case CoinsActionSubQuestType.Spend:
                {
                    // not mastered and current tier (1-3)
                    builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 3).PreventEmptyResult());
                    builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 2).PreventEmptyResult());
                    builder.Add(new CurrentTierLevelNodeFilter(_cityModel, 1).PreventEmptyResult());
                    break;
                }
            }

            FilterSet<LevelNodeConfig> filter = builder;

            List<LevelNodeConfig> filterResult = filter.GetFilterResult(_cityModel.GetCityConfig().levelNodes);

            return filterResult;
        }

        private bool IsEarnCoinsPlayable(int amountNeeded)
        {
            List<LevelNodeConfig> levelNodes = _cityModel.GetCityConfig().levelNodes;

            // iterate and count the levels backwards to get alll unlocked levels as fast as possible
            var remainingCoins = 0;
            // Walks the levels from last to first and returns as soon as the running total is
            // enough. With the table 60, 30, 10, 0 and 50 needed, a last level with one tier
            // beaten adds 30 and the one before it with none beaten adds 60, so 90 is enough.
            for (int index = levelNodes.Count - 1; index >= 0; index--)
            {
                NodePath path = levelNodes[index].path;
                int tiersBeaten = _cityModel.GetTiersBeaten(path);
                // tiersBeaten must lie between 0 and the number of tier rewards, or the index is
                // out of range.
                int coinsForBeatenCount = _remainingRewardsBasedOnBeatenTiers[tiersBeaten];
                remainingCoins += coinsForBeatenCount;

                if (remainingCoins >= amountNeeded)
                {
                    return true;
                }
            }

            // Reached only when the coins still earnable across all levels stay below the amount.
            return false;
        }

        private bool IsSpendCoinsPlayable(int amountNeeded)
        {
            IUserInventoryReadonly inventory = _userDataModel.GetInventory();
            int coins = inventory.GetCoins();
            // Counts only the current balance; coins earned later are not considered.
            return coins >= amountNeeded;
        }
    }
}
