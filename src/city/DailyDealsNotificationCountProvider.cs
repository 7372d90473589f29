/*
 * Daily deal badge provider: it yields 1 when the feature flag is on, a deal is available and the
 * server clock has moved past the day the badge was last seen, and 0 otherwise.
 */
using System;
using JetBrains.Annotations;
using fenlevio.application;

namespace fenlevio.city
{
    [UsedImplicitly]
    public class DailyDealsNotificationCountProvider : BaseNotificationCountProvider
    {
        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected DailyDealQueries _dailyDealQueries;

        protected override int UpdateNotificationCount()
        {
            int notificationCount = 0;

            if (_featureFlags.dailyDeal)
            {
                // Check if daily deal is available
                bool hasDailyDeal = _dailyDealQueries.HasDailyDeal();

                // Check if daily deal badge was still seen
                DateTime now = _dateTimeService.Now(DateTimeType.Server);
                DateTime lastTimeDailyDealSeen = _userDataModel.GetProgress().GetDailyDealProgress().GetLastTimeDailyDealSeen();
                // The badge returns at midnight after the day it was last seen, not 24 hours
                // later: a view at 15:00 gives a threshold of 00:00 the next day, so the badge can
                // reappear nine hours later.
                DateTime passBurnInAt = lastTimeDailyDealSeen.Date.AddDays(1);
                bool passedBurnIn = now > passBurnInAt;

                // If daily deal available and badge wasn't still seen -> show badge
                bool showBadge = hasDailyDeal && passedBurnIn;
                notificationCount = showBadge ? 1 : 0;
            }

            return notificationCount;
        }
    }
}
