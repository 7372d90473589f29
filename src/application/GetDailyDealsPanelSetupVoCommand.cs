/*
 * Decides whether the daily deal panel should be shown and, if so, builds the offer it displays.
 * The panel appears only when the feature flag is on, the player has reached the unlock point, the
 * device is online and the purchase cooldown has passed. Otherwise the result has
 * shouldShowDailyDeal false and nothing else set. When shown, the deal is picked by rotating daily
 * through the configured order, and its rewards, coin product, bonus value and store product are
 * filled in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class GetDailyDealsPanelSetupVoCommand : BaseCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected IReachabilityService _reachabilityService;

        [Inject]
        protected IPaymentService _paymentService;

        public GetDailyDealsPanelSetupVoCommand()
        {
        }

        public DailyDealSetupVo Execute()
        {
            DailyDealSetupVo dailyDealSetupVo = new DailyDealSetupVo();

            DailyDealsConfig dailyDealsConfig = _configService.GetConfig<DailyDealsConfig>();
            int unlockLevel = dailyDealsConfig.unlockLevel;
            IUserProgressReadonly userProgress = _userDataModel.GetProgress();
            TierPath maxTierPath = userProgress.GetMaxTierPath();
            // Unlocked when the player is past city 1, or in city 1 at or beyond unlockLevel; with
            // unlockLevel 5, city 1 level 4 fails, while city 1 level 5 and city 2 level 1 pass.
            bool flag = maxTierPath.City > 1 || (maxTierPath.City == 1 && !(maxTierPath.Level < unlockLevel));
            bool isOnline = _reachabilityService.IsOnline;

            // Stays false until server time is initialized, so the deal is hidden rather than
            // judged against device time.
            bool cooldownExceeded = false;
            if (_dateTimeService.IsServerTimeInitialized())
            {
                DateTime lastTimeOfDailyDealPurchase =
                    _userDataModel.GetProgress().GetDailyDealProgress().GetLastTimeOfPurchase();
                // Purchasing is allowed again only after midnight following the last purchase; a
                // purchase at 14:30 blocks until the next day's 00:00, and the comparison is
                // strict.
                DateTime nextTimeOfDailyDealPurchasePossible = lastTimeOfDailyDealPurchase.Date.AddDays(1);
                DateTime serverTimeNow = _dateTimeService.Now(DateTimeType.Server);
                cooldownExceeded = serverTimeNow > nextTimeOfDailyDealPurchasePossible;
            }

            bool shouldShowDailyDeal = _featureFlags.dailyDeal && flag && isOnline && cooldownExceeded;

            dailyDealSetupVo.shouldShowDailyDeal = shouldShowDailyDeal;
            if (!shouldShowDailyDeal) return dailyDealSetupVo;

            DateTime serverTime = _dateTimeService.Now(DateTimeType.Server);
            // Whole days since the Unix epoch, truncated, so the index below changes once per
            // server day.
            int totalDaysSinceEpoch = (int)(serverTime.Subtract(new DateTime(1970, 1, 1)).TotalDays);

            List<string> dailyDealsOrder = dailyDealsConfig.order;
            // Rotates through the order list; on day 19000 with three ids, 19000 % 3 = 1 selects
            // the second id. An empty list makes this throw DivideByZeroException.
            int dailyDealsModuloIndex = totalDaysSinceEpoch % dailyDealsOrder.Count;

            string dealId = dailyDealsOrder[dailyDealsModuloIndex];
            DailyDeal dailyDeal = dailyDealsConfig.GetDailyDeal(dealId);

            // An id in the order list with no matching deal hides the panel.
            if (dailyDeal == null)
            {
                dailyDealSetupVo.shouldShowDailyDeal = false;
                return dailyDealSetupVo;
            }

            CalculateAvailableRewardItemCommand calculateAvailableRewardItemCommand =
                _commandFactory.Get<CalculateAvailableRewardItemCommand>();
            // One command instance resolves every configured reward into the reward actually
            // granted.
            List<RewardItemConfig> rewards =
                dailyDeal.rewards.ConvertAll(
                    reward => calculateAvailableRewardItemCommand.Execute(reward));

            CoinProduct coinProduct = dailyDealsConfig.GetCoinProduct(dailyDeal.GetCoinProductType());

            float bonusValue = dailyDealsConfig.GetBonusValue(dailyDeal.GetBonusValueType());

            DailyDealPurchase dailyDealPurchase = new DailyDealPurchase
            {
                dealId = dealId,
                rewards = rewards,
                coinProductType = dailyDeal.coinProductType,
                coinProductAmount = coinProduct.amount,
                productId = coinProduct.productId,
                usDollarPrice = coinProduct.usDollarPrice,
                bonusValueType = dailyDeal.bonusValueType,
                bonusValue = bonusValue,
                purchaseTime = serverTime
            };

            dailyDealSetupVo.dailyDealPurchase = dailyDealPurchase;

            // The store product is matched on the same productId stored in the purchase record.
            Product product = _paymentService.GetProducts().WithID(coinProduct.productId);

            dailyDealSetupVo.product = product;

            return dailyDealSetupVo;
        }
    }
}
