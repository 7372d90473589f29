/*
 * Wraps the city shop button. A click is forwarded through pressedSignal, and a notification badge
 * is shown when a daily deal exists that has not been seen since the previous calendar day. Setup
 * must run before UpdateNotificationBadgeVisibility whenever the daily deal flag is on, because
 * the badge check reads the stored model and services.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class ShopCityUIButton : MonoBehaviour
    {
        public Button button;
        public Image notificationBadge;
        public readonly ButtonSignal pressedSignal = new ButtonSignal ();
    
        private UserDataModel _userDataModel;
        private IDateTimeService _dateTimeService;
        private DailyDealQueries _dailyDealQueries;

        protected void Start()
        {
            button.AddClickListener(HandleButtonPressed);
        }

        public void Setup(UserDataModel userDataModel, IDateTimeService dateTimeService, DailyDealQueries dailyDealQueries)
        {
            _userDataModel = userDataModel;
            _dateTimeService = dateTimeService;
            _dailyDealQueries = dailyDealQueries;
            UpdateNotificationBadgeVisibility();
        }

        private void HandleButtonPressed()
        {
            pressedSignal.Dispatch (); 
        }

        public void UpdateNotificationBadgeVisibility()
        {
            // The badge is hidden first, so it stays off whenever the daily deal flag is off.
            notificationBadge.gameObject.SetActive(false);

            var featureFlags = FeatureFlagsContainer.Instance;
            var dailyDealFlag = featureFlags.dailyDeal;
            if (dailyDealFlag)
            {
                var hasDailyDeal = _dailyDealQueries.HasDailyDeal();

                var now = _dateTimeService.Now(DateTimeType.Server);
                var lastTimeSeen = _userDataModel.GetProgress().GetDailyDealProgress().GetLastTimeDailyDealSeen();
                // The badge appears only after the midnight that follows the last-seen day.
                // Example: if the deal was last seen at 10:00 on one day, endDay is 00:00 of the
                // next day, and the badge shows once server time passes it, provided a deal
                // exists.
                var endDay = lastTimeSeen.Date.AddDays(1);
                var hasDailyDealUnseenNow = now > endDay;
                var isNotificationVisible = hasDailyDeal && hasDailyDealUnseenNow;

                notificationBadge.gameObject.SetActive(isNotificationVisible);
            }
        }
    }
}
