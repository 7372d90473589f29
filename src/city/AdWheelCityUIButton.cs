/*
 * Drives a city-screen button for an ad-based spin wheel. Once Setup has injected its services, a
 * coroutine checks every second whether a spin is available and updates a notification badge, a
 * double-spin badge and a double-reward icon. When the improved-button flag is on, the same check
 * also drives a cooldown timer and a looping wheel animation. A press on the button only
 * dispatches pressedSignal; listeners decide what happens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Signals;
using DG.Tweening;

namespace fenlevio.city
{
    using application;
    using foundation;

    public class AdWheelCityUIButton : MonoBehaviour
    {
        public Image notificationBadge;
        public Image wheel;
        public Image arrow;
        public Image doubleRewardIcon;
        public Button button;
        public TextMeshProUGUI timerLabel;
        public GameObject timerContainer;
        public GameObject doubleSpinNotificationBadge;
        /// <summary>
        /// Initialised inline, so listeners can subscribe before Setup runs.
        /// </summary>
        public readonly Signal pressedSignal = new Signal();

        FeatureFlags _featureFlags;
        UserDataModel _userData;
        ConfigService _configService;
        IVideoAdsService _videoAdsService;
        IReachabilityService _reachabilityService;
        /// <summary>
        /// Only created when improvedAdWheelButton is on, and UpdateState only touches it under
        /// that same flag.
        /// </summary>
        Sequence _spinSequence;
        ITimedEventsService _timedEventsService;
        IDateTimeService _dateTimeService;

        public void Setup(UserDataModel userData,
                          ConfigService configService,
                          IVideoAdsService videoAdsService,
                          IReachabilityService reachabilityService,
                          ITimedEventsService timedEventsService,
                          IDateTimeService dateTimeService,
                          FeatureFlags featureFlags)
        {
            _featureFlags = featureFlags;
            _userData = userData;
            _configService = configService;
            _videoAdsService = videoAdsService;
            _reachabilityService = reachabilityService;
            _timedEventsService = timedEventsService;
            _dateTimeService = dateTimeService;

            button.AddClickListener(() => { pressedSignal.Dispatch(); });

            // The first poll overwrites the badges right away; the timer container stays hidden
            // for good when the improved flag is off.
            notificationBadge.enabled = false;
            doubleSpinNotificationBadge.SetActive(false);
            timerContainer.gameObject.SetActive(false);

            if (_featureFlags.improvedAdWheelButton)
            {
                // Must exist before StartCoroutine, because the coroutine's first pass runs
                // synchronously and may call Play or Rewind.
                CreateSpinSequence();
            }

            StartCoroutine(UpdateState());
        }

        IEnumerator UpdateState()
        {
            while (true)
            {
                var now = _dateTimeService.Now(DateTimeType.Utc);

                var adWheelInventory = _userData.GetInventory().GetAdWheelInventory();
                var coinWheelInventory = _userData.GetInventory().GetCoinWheelInventory();

                // Example: 3 videos watched with maxAdsPerDay 5 gives true; at 5 of 5 it gives
                // false.
                var hasVideosLeft = adWheelInventory.GetVideosWatchedToday() < _configService.GetConfig<AdWheelConfig>().maxAdsPerDay;
                // Coin-wheel tickets count only when the coinWheel flag is on.
                var hasTickets = adWheelInventory.GetSpinTickets() > 0 || (_featureFlags.coinWheel && coinWheelInventory.GetSpinTickets() > 0);
                // The comparison is inclusive, so at exactly NextSpinTime the cooldown still
                // counts as running.
                var isCooldownRunning = now <= adWheelInventory.NextSpinTime();
                var isVideoAdServiceReady = IsVideoAdServiceReady();
                var isOnline = _reachabilityService.IsOnline;
                // Any ticket makes the button ready on its own; otherwise all four video
                // conditions must hold. For example, 0 tickets, videos left, cooldown over, ads
                // Idle and offline gives not ready.
                var isReady = hasTickets || (hasVideosLeft && !isCooldownRunning && isVideoAdServiceReady && isOnline);

                // The event lookup uses server time, while the readiness checks above use UTC.
                var activeEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, _dateTimeService.Now(DateTimeType.Server));
                var hasDoubleReward = activeEvent != null && activeEvent.Type == TimedEventConstants.Type.DoubleAdWheel;

                // Both badges are cleared on every pass, so at most one shows, and the double-spin
                // badge wins when both apply.
                notificationBadge.enabled = false;
                doubleSpinNotificationBadge.SetActive(false);
                if (isReady)
                {
                    if (_featureFlags.doubleAdwheelSpin && adWheelInventory.HasTwoSpinsAvailable(now))
                    {
                        doubleSpinNotificationBadge.SetActive(true);
                    }
                    else
                    {
                        notificationBadge.enabled = true;
                    }
                }

                doubleRewardIcon.enabled = hasDoubleReward;

                if (_featureFlags.improvedAdWheelButton)
                {
                    // Tickets hide the timer even while the cooldown runs. Example: NextSpinTime
                    // 90 s ahead gives a 1:30 remaining span, formatted at minutes level.
                    if (isCooldownRunning && !hasTickets)
                    {
                        timerContainer.gameObject.SetActive(true);
                        var remainingSpinTime = adWheelInventory.NextSpinTime() - now;
                        timerLabel.text = remainingSpinTime.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
                    }
                    else
                    {
                        timerContainer.gameObject.SetActive(false);
                    }

                    if (isReady)
                    {
                        _spinSequence.Play();
                    }
                    else
                    {
                        // Rewind returns the wheel and arrow to their start pose whenever a spin
                        // is unavailable.
                        _spinSequence.Rewind();
                    }
                }

                // Changes in tickets, network or ad state show up with up to one second of delay.
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Any other ad state removes only the video path; tickets still make the button ready.
        /// </summary>
        bool IsVideoAdServiceReady()
        {
            var videoAdState = _videoAdsService.GetState();

            return videoAdState == VideoAdsService.State.WarmingUpMediation
                   || videoAdState == VideoAdsService.State.RefreshingOffers
                   || videoAdState == VideoAdsService.State.OffersAvailable
                   || videoAdState == VideoAdsService.State.Idle;
        }

        /// <summary>
        /// Each loop waits 2 s, kicks the wheel to 30° and the arrow to -50° over 0.2 s, then spins
        /// the wheel to -360° and springs the arrow back over 1 s, for 3.2 s per loop. It repeats
        /// without end and starts paused.
        /// </summary>
        void CreateSpinSequence()
        {
            _spinSequence = TweenFactory.UISequence()
                                        .SetAutoKill()
                                        .SetLoops(-1)
                                        .Insert(2f, wheel.transform.DORotate(new Vector3(0f, 0f, 30f), 0.2f).SetEase(Ease.OutSine))
                                        .Insert(0.2f + 2f, wheel.transform.DORotate(new Vector3(0f, 0f, -360f), 1f, RotateMode.FastBeyond360).SetEase(Ease.OutSine))
                                        .Insert(2f, arrow.transform.DOLocalRotate(new Vector3(0f, 0f, -50f), 0.2f))
                                        .Insert(0.2f + 2f, arrow.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f).SetEase(Ease.OutElastic, 2f, 1f))
                                        .Pause();
        }
    }
}
