/*
 * Grants configured reward items to the player and reports them. Both Execute overloads funnel
 * into ClaimReward, which picks one handler by reward kind, applies it through the user data model
 * or a sub-command, and adds the granted quantity to the caller's ref tracking totals. It then
 * reports income to the tracking service, so a list is claimed item by item with one tracking
 * struct accumulating across all of them.
 */
using System.Collections.Generic;

using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class ClaimRewardItemCommand : BaseCommand
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected ApplicationSignals _applicationSignals;
        [Inject] protected ConfigService _configService;
        [Inject] protected QuestSignals _questSignals;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected IDateTimeService _dateTimeService;

        /// <summary>
        /// Claims rewards in list order; an empty list changes nothing and tracks nothing. Because
        /// rewardDeltas is passed by ref, totals from every item add onto whatever the caller
        /// already stored.
        /// </summary>
        public void Execute(List<RewardItemConfig> rewards, string source, string transactionId, bool doubleReward, ref ClaimRewardItemTrackingData rewardDeltas, int targetCity = -1)
        {
            foreach (RewardItemConfig reward in rewards)
            {
                ClaimReward(reward, source, transactionId, doubleReward, ref rewardDeltas, targetCity);
            }
        }

        public void Execute(RewardItemConfig reward, string source, string transactionId, bool doubleReward, ref ClaimRewardItemTrackingData rewardDeltas, int targetCity = -1)
        {
            ClaimReward(reward, source, transactionId, doubleReward, ref rewardDeltas, targetCity);
        }

        /// <summary>
        /// The else-if chain is checked top to bottom and only the first matching kind is applied,
        /// so a reward matching several checks is handled by the earliest one.
        /// </summary>
        private void ClaimReward(RewardItemConfig reward, string source, string transactionId, bool isDoubleRewardActive, ref ClaimRewardItemTrackingData rewardDeltas, int targetCity)
        {
            // With doubling, a reward of 5 becomes 10; this doubled value feeds the handlers below
            // and the income tracking at the end.
            int amount = reward.amount;

            if (isDoubleRewardActive)
            {
                amount *= 2;
            }

            if (reward.IsResource)
            {
                Resource resource = reward.GetResource();

                // The resource object carries its own amount, so it is doubled separately; its
                // deltas use resource.amount, not the local amount.
                if (isDoubleRewardActive)
                {
                    resource.amount = resource.amount * 2;
                }

                // A negative targetCity, as with the default -1, sends the resource to the
                // player's current city.
                targetCity = targetCity < 0 ? _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity() : targetCity;
                _userDataModel.ModifyProgress(new AwardGatheredResourcesTransaction(targetCity, resource));

                // Resource types other than these three are still granted but add nothing to the
                // deltas.
                switch (resource.type)
                {
                    case Resource.Type.Common:
                        rewardDeltas.resource1 += resource.amount;
                        break;

                    case Resource.Type.Rare:
                        rewardDeltas.resource2 += resource.amount;
                        break;

                    case Resource.Type.Epic:
                        rewardDeltas.resource3 += resource.amount;
                        break;
                }
            }
            else if (reward.IsBoost)
            {
                BoostType boostType = reward.GetBoostType();
                _userDataModel.ModifyInventory(new BoostTransaction(boostType, amount));

                switch (boostType)
                {
                    case BoostType.RemoveHinge:
                        rewardDeltas.boost_hinge += amount;
                        break;

                    case BoostType.Fireball:
                        rewardDeltas.boost_fireball += amount;
                        break;

                    case BoostType.BombRush:
                        rewardDeltas.boost_bomb += amount;
                        break;
                }
            }
            else if (reward.IsLives)
            {
                _commandFactory.Get<AddLivesCommand>().Execute(amount);
                rewardDeltas.lives += amount;
            }
            else if (reward.IsUnlimitedLives)
            {
                // The amount is read as minutes: 30 becomes a 30-minute span, or 60 minutes when
                // doubled.
                _commandFactory.Get<GiveUnlimitedLivesTimeCommand>().Execute(new System.TimeSpan(0, amount, 0), source);
                rewardDeltas.unlimited_lives += amount;
            }
            else if (reward.GetRewardType() == RewardItemType.Coins)
            {
                _userDataModel.ModifyInventory(new CoinsTransaction(amount));
                rewardDeltas.coins += amount;

                // The quest coin signal is raised only while the quests feature flag is on; the
                // coins are granted either way.
                if (_featureFlags.quests)
                {
                    _questSignals.doCoinsSignal.Dispatch(CoinsActionSubQuestType.Earn, amount);
                }
            }
            else if (reward.IsHat)
            {
                _commandFactory.Get<UnlockHatCommand>().Execute(reward.itemId);
                // Counts one item per hat reward whatever its amount, and doubling has no effect
                // on it.
                rewardDeltas.customization_items++;
            }
            else if (reward.GetRewardType() == RewardItemType.AdWheelSpin)
            {
                // Spin tickets change inventory but have no field in the tracking deltas.
                _userDataModel.ModifyInventory(new AdWheelSpinTicketTransaction(amount));
            }
            else if (reward.GetRewardType() == RewardItemType.CoinWheelSpin)
            {
                _userDataModel.ModifyInventory(new CoinWheelSpinTicketTransaction(amount));

            }
            else if (reward.IsTimedReward)
            {
                var type = reward.GetTimedRewardType();
                // Doubling is handed to the reward itself to compute the added time, rather than
                // using the doubled amount.
                var timeAdded = reward.GetTimedRewardTimeAdded(isDoubleRewardActive);
                _commandFactory.Get<ClaimTimedRewardCommand>().Execute(type, timeAdded);
            }
            else if (reward.IsQuestCollectible)
            {
                _userDataModel.ModifyProgress(new QuestCollectibleTransaction(amount));
            }
            else if (reward.IsCollectable)
            {
                var rarity = reward.GetCollectionsRarity();
                _userDataModel.ModifyProgress(new AddUnclaimedCollectableTransaction(rarity, amount, _dateTimeService));
            }
            else
            {
                // Unhandled kinds are only logged; tracking below still runs for them.
                SBDebug.LogWarning("Claim for reward type is not implemented", reward.type);
            }

            Track(source, reward.GetRewardType(), amount, isDoubleRewardActive, transactionId);
        }

        private void Track(string source, RewardItemType type, int quantity, bool doubleReward, string transactionId)
        {
            // Reward types whose helper returns a null or empty currency are not reported as
            // income.
            string currency = RewardItemTypeHelper.GetIncomeTrackingCurrency(type);

            if (!string.IsNullOrEmpty(currency))
            {
                _trackingService.TrackIncome(currency, quantity, !doubleReward ? TrackingIncomeIsDoubleReward.NO : TrackingIncomeIsDoubleReward.YES, source, transactionId);
            }
        }
    }
}
