/*
 * Wheel badge count: 0 when nothing is available and 1 for one spin. It is 2 when the double spin
 * flag is on and the ad wheel inventory reports two spins available at the current UTC time.
 */
using JetBrains.Annotations;
using fenlevio.application;

namespace fenlevio.city
{
    using System;
    using static VideoAdsService;

    [UsedImplicitly]
    internal class WheelNotificationCountProvider : BaseNotificationCountProvider
    {
        [Inject]
        protected IVideoAdsService _videoAdsService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected IReachabilityService _reachabilityService;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected FeatureFlags _featureFlags;

        protected override int UpdateNotificationCount()
        {
            int numSpins = 0;

            DateTime currentTime = _dateTimeService.Now(DateTimeType.Utc);
            IAdWheelInventoryReadonly adWheelInventory = _userDataModel.GetInventory().GetAdWheelInventory();
	        ICoinWheelInventoryReadonly coinWheelInventory = _userDataModel.GetInventory().GetCoinWheelInventory();
            // True while today's watched videos are below the configured maxAdsPerDay; for
            // example, 4 watched of 5 gives true and 5 of 5 gives false.
            bool maxAdPerDayReached = adWheelInventory.GetVideosWatchedToday() < _configService.GetConfig<AdWheelConfig>().maxAdsPerDay;
            bool hasSpinToken = adWheelInventory.GetSpinTickets() > 0 || _featureFlags.coinWheel && coinWheelInventory.GetSpinTickets() > 0;
            // The time must be strictly after the next spin time, so an equal time still counts as
            // cooldown, which matches the panel's <= check.
            bool isAfterLastSpin = currentTime > adWheelInventory.NextSpinTime();
            bool videoAdAvailable = IsVideoAdServiceReady();
            bool isOnline = _reachabilityService.IsOnline;
            // Any spin ticket is enough on its own, while an ad spin needs all four conditions
            // together, so being offline or at the daily limit gives 0.
            bool hasNotif = hasSpinToken || (maxAdPerDayReached && isAfterLastSpin && videoAdAvailable && isOnline);
            if (hasNotif)
            {
                if (_featureFlags.doubleAdwheelSpin && adWheelInventory.HasTwoSpinsAvailable(currentTime))
                {
                    numSpins = 2;
                }
                else
                {
                    numSpins = 1;
                }
            }

            return numSpins;
        }

        private bool IsVideoAdServiceReady()
        {
            State state = _videoAdsService.GetState();
            // These four service states count as able to serve an ad; any other state returns
            // false.
            bool readyForAnAd = state == State.WarmingUpMediation ||
                                state == State.RefreshingOffers ||
                                state == State.OffersAvailable ||
                                state == State.Idle;
            return readyForAnAd;
        }
    }
}
