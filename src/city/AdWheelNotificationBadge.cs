/*
 * Shows or hides the ad wheel's badge image. Setup stores the services, hides the image and starts
 * a coroutine that loops without end, re-evaluating the badge once per second. The badge shows
 * when the user holds a spin ticket, or when a video can be watched: the daily video limit is not
 * reached, the spin cooldown is over, the video ad service is in a ready state and the device is
 * online.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.city
{
    public class AdWheelNotificationBadge : MonoBehaviour
    {
        public Image image;

        private UserDataModel _userData;
        private ConfigService _configService;
        private IVideoAdsService _videoAdsService;
        private IReachabilityService _reachabilityService;

        /// <summary>
        /// Must be called before the coroutine starts, since every pass of the loop reads all the
        /// stored services.
        /// </summary>
        public void Setup(UserDataModel userData, ConfigService configService, IVideoAdsService videoAdsService, IReachabilityService reachabilityService)
        {
            _userData = userData;
            _configService = configService;
            _videoAdsService = videoAdsService;

            _reachabilityService = reachabilityService;

            image.enabled = false;
            StartCoroutine(UpdateNotificationBadge());
        }

        private IEnumerator UpdateNotificationBadge()
        {
            while (true)
            {
                IAdWheelInventoryReadonly adWheelInventory = _userData.GetInventory().GetAdWheelInventory();

                bool hasVideosLeft = adWheelInventory.GetVideosWatchedToday() < _configService.GetConfig<AdWheelConfig>().maxAdsPerDay;
                bool hasTickets = adWheelInventory.GetSpinTickets() > 0;
                // The cooldown counts as running up to and including NextSpinTime itself, compared
                // against UTC now.
                bool isCooldownRunning = DateTime.UtcNow <= adWheelInventory.NextSpinTime();
                bool isVideoAdServiceReady = IsVideoAdServiceReady();
                bool isOnline = _reachabilityService.IsOnline;

                image.enabled = hasTickets || (hasVideosLeft && !isCooldownRunning && isVideoAdServiceReady && isOnline);

                yield return new WaitForSeconds(1.0f);
            }
        }

        private bool IsVideoAdServiceReady()
        {
            VideoAdsService.State state = _videoAdsService.GetState();
            // Ready covers RefreshingOffers, OffersAvailable and Idle; any other state hides the
            // video path of the badge.
            bool isReady = state == VideoAdsService.State.RefreshingOffers || state == VideoAdsService.State.OffersAvailable || state == VideoAdsService.State.Idle;
            return isReady;
        }
    }
}
