/*
 * Decides whether today's daily deal is available and whether its popup should show, combining
 * level progress, connectivity, server time, the configured deal rotation and an optional spending
 * segment. HasDailyDeal is the base gate. ShouldShowPopup and ShouldIncrementDailyDealCityVisit
 * each add the not-seen-today check and split on the same city-visit threshold. Days are counted
 * as whole days since 1970-01-01 through GetDayIndex.
 */
using System;
using JetBrains.Annotations;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class DailyDealQueries : IInjectable
    {
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IReachabilityService _reachabilityService;
        [Inject] protected IDateTimeService _dateTimeService;
        [Inject] protected FeatureFlags _featureFlags;
        [Inject] protected IHelpshiftService _helpshiftService;
        [Inject] protected ConfigService _configService;

        public virtual bool HasDailyDeal()
        {
            var dailyDealConfig = _configService.GetConfig<DailyDealsConfig>();
            var unlockLevel = dailyDealConfig.unlockLevel;
            var progress = _userDataModel.GetProgress();
            var tierPath = progress.GetMaxTierPath();
            // Any city past the first qualifies, while in city 1 the level must reach the unlock
            // level; with unlockLevel 10, city 1 level 9 fails and city 2 level 1 passes.
            var isOnGoodLevel = tierPath.City > 1 || tierPath.City == 1 && tierPath.Level >= unlockLevel;
            var isOnline = _reachabilityService.IsOnline;

            var isNewDay = false;
            var isLoaded = false;
            // Without initialized server time, isNewDay and isLoaded both stay false, so
            // HasDailyDeal returns false.
            if (_dateTimeService.IsServerTimeInitialized())
            {
                var lastTimeOfPurchase = _userDataModel.GetProgress().GetDailyDealProgress().GetLastTimeOfPurchase();
                var lastDate = lastTimeOfPurchase.Date;
                var dateWeCanShowAgain = lastDate.AddDays(1);
                var dateNow = _dateTimeService.Now(DateTimeType.Server);
                // The last purchase time is truncated to midnight and one day is added, so the
                // deal comes back only after the start of the next calendar day.
                isNewDay = dateNow > dateWeCanShowAgain;

                var order = dailyDealConfig.order;
                if (order.Count > 0)
                {
                    var timeSpan = dateNow.Subtract(new DateTime(1970, 1, 1));
                    var days = timeSpan.TotalDays;
                    // Today's deal rotates through order by days since 1970 modulo its count;
                    // 20000.6 days with 3 entries gives 2.6, which is truncated to index 2.
                    var currentDay = (int) (days % order.Count);
                    var id = order[currentDay];
                    var d = dailyDealConfig.GetDailyDeal(id);
                    isLoaded = d != null;
                }
            }

            var hasRequiredAmountOfCash = true;


            if (_featureFlags.dailyDealSegmentation)
            {
                var amountSpent = _helpshiftService.GetAmountOfDollarsSpent();
                var isOverLowerThreshhold = amountSpent >= dailyDealConfig.lowerSegmentationThreshold;
                var isLowerThanUpperThreshold = amountSpent < dailyDealConfig.upperSegementationThreshold;
                // The amount spent must fall in the half-open range from lower to upper; with
                // thresholds 5 and 50, spending 5 passes and spending 50 fails.
                hasRequiredAmountOfCash = isOverLowerThreshhold && isLowerThanUpperThreshold;
            }

            var hasDailyDeal = _featureFlags.dailyDeal && isOnGoodLevel && isOnline && isLoaded && isNewDay &&
                               hasRequiredAmountOfCash;

            return hasDailyDeal;
        }

        public virtual bool HasNotSeenDealToday()
        {
            var indexOfToday = GetDayIndex(_dateTimeService.Now(DateTimeType.Server));
            var indexOfPopupToday = GetDayIndex(
                _userDataModel.GetProgress().GetDailyDealProgress().GetLastTimeDailyDealPopupSeen());
            var indexOfViewToday = GetDayIndex(
                _userDataModel.GetProgress().GetDailyDealProgress().GetLastTimeDailyDealSeen());

            // True only when neither the popup nor the deal view was recorded on today's day
            // index.
            return indexOfToday != indexOfPopupToday && indexOfToday != indexOfViewToday;
        }

        public virtual bool ShouldShowPopup()
        {
            var dailyDealConfig = _configService.GetConfig<DailyDealsConfig>();
            var hasDailyDeal = HasDailyDeal();
            var hasEnoughVisits =
                _userDataModel.GetProgress().GetDailyDealProgress().GetCountCityVisits() >=
                dailyDealConfig.cityVisitsPopupThreshold;
            return hasDailyDeal &&
                   HasNotSeenDealToday() &&
                   hasEnoughVisits;
        }

        public virtual bool ShouldIncrementDailyDealCityVisit()
        {
            var dailyDealConfig = _configService.GetConfig<DailyDealsConfig>();
            var hasDailyDeal = HasDailyDeal();
            var hasEnoughVisits =
                _userDataModel.GetProgress().GetDailyDealProgress().GetCountCityVisits() <
                dailyDealConfig.cityVisitsPopupThreshold;
            // This uses < where ShouldShowPopup uses >=, so with a threshold of 3, counts 0 to 2
            // allow an increment and a count of 3 or more allows the popup instead.
            return hasDailyDeal && HasNotSeenDealToday() && hasEnoughVisits;
        }

        public int GetDayIndex(DateTime date)
        {
            return (int) date.Subtract(new DateTime(1970, 1, 1)).TotalDays;
        }
    }
}
