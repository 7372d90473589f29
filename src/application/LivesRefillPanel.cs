/*
 * Shows the player's lives status in a shop panel: full, missing or out of lives, with
 * infinite-lives and double-refill variants. Configure stores the models and services, fills the
 * labels whose text does not change, and enables updates. A coroutine started on enable then calls
 * UpdateState every half second of real time. UpdateState derives three flags from the lives model
 * and shows or hides the labels, button and icons from them. It reads three different clocks:
 * monotonic time for unlimited lives, server time for timed events, and UTC for the refill timer.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class LivesRefillPanel : MonoBehaviour
    {
        public TextMeshProUGUI numberOfHeartsLabel;
        public TextMeshProUGUI refillPriceLabel;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI timeLabel;
        public TextMeshProUGUI playLabel;
        public TextMeshProUGUI plusLabel;
        public Image infinityImage;
        public Image heartIcon;
        public Image fastRefillHeartIcon;
        public Button refillButton;
        public ButtonSignal refillSignal = new ButtonSignal();
        public Transform heartImageTransform;

        private ILivesModelReadonly _livesInventory;
        private LivesConfig _livesConfig;
        private ITimedEventsService _timedEventsService;
        private IDateTimeService _dateTimeService;
        private bool _isConfigured;

        private void Start()
        {
            refillSignal.BindToButton(refillButton);
        }

        private void OnEnable()
        {
            StartCoroutine(UpdateRoutine());
        }

        public void Configure(LivesShopConfig livesShopConfig, LivesConfig livesConfig, ILivesModelReadonly livesInventory, FeatureFlags featureFlags, IDateTimeService dateTimeService, ITimedEventsService timedEventsService)
        {
            _livesConfig = livesConfig;
            _livesInventory = livesInventory;
            _dateTimeService = dateTimeService;
            _timedEventsService = timedEventsService;
            // The max-hearts label is set once here, so it keeps this value until Configure is
            // called again.
            int livesMax = livesConfig.GetLivesMax(livesInventory);

            refillPriceLabel.text = L.FormatNumber(livesShopConfig.refillCost);
            numberOfHeartsLabel.text = L.Format(LocaKeys.GENERAL_x_label, new object[] { livesMax });
            _isConfigured = true;
            UpdateState();
        }

        private IEnumerator UpdateRoutine()
        {
            ReusableWaitForSecondsRealtime waitInstruction = new ReusableWaitForSecondsRealtime(0.5f);

            while (true)
            {
                // The coroutine may start before Configure; the flag keeps UpdateState from
                // touching the unset model and services.
                if (_isConfigured)
                {
                    UpdateState();
                }

                yield return waitInstruction;
            }
        }

        private void UpdateState()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Monotonic);
            // Unlimited lives count as both full and not out of lives, whatever the stored life
            // count is.
            bool hasInfiniteLives = _livesInventory.GetUnlimitedLivesEndTime() > now;
            bool hasMaxLives = _livesInventory.GetLives() >= _livesConfig.GetLivesMax(_livesInventory) || hasInfiniteLives;
            bool outOfLives = _livesInventory.GetLives() <= 0 && !hasInfiniteLives;

            // For example, with 3 lives of 5 and no unlimited lives, the panel shows the plus
            // label, the play label, the missing title and the timer. With 0 lives it instead
            // shows the refill button and heart count and uses the out-of-lives title.
            plusLabel.gameObject.SetActive(!hasMaxLives && !outOfLives);
            numberOfHeartsLabel.gameObject.SetActive(outOfLives);
            refillButton.gameObject.SetActive(outOfLives);
            playLabel.gameObject.SetActive(!outOfLives);
            infinityImage.gameObject.SetActive(hasInfiniteLives);

            // The double-refill heart swap only applies while lives are not unlimited.
            if (!hasInfiniteLives)
            {
                UpdateHeartIcon();
            }
            else
            {
                heartIcon.enabled = true;
            }

            playLabel.text = L.Format(hasMaxLives ? LocaKeys.SHOP_lives_status_full_message : LocaKeys.SHOP_lives_status_missing_message);

            if (hasMaxLives)
            {
                titleLabel.text = L.Format(LocaKeys.SHOP_lives_status_full);
            }
            else if (!outOfLives)
            {
                titleLabel.text = L.Format(LocaKeys.SHOP_lives_status_missing);
            }
            else
            {
                titleLabel.text = L.Format(LocaKeys.SHOP_lives_status_outoflives);
            }

            timeLabel.gameObject.SetActive(!hasMaxLives);

            if (!hasMaxLives)
            {
                UpdateTimer();
            }
        }

        private void UpdateHeartIcon()
        {
            // A double refill is shown only when the active event on the small parallel track has
            // that type; no active event means the regular heart.
            TimedEvent activeEvent = _timedEventsService.GetActiveEvent(TimedEventConstants.ParallelTimedEventsTrack.Small, _dateTimeService.Now(DateTimeType.Server));
            bool doubleLifeRefillActive = activeEvent != null && activeEvent.Type == TimedEventConstants.Type.DoubleLifeRefill;

            if (doubleLifeRefillActive)
            {
                heartIcon.enabled = false;
                fastRefillHeartIcon.enabled = true;
            }
            else
            {
                heartIcon.enabled = true;
                fastRefillHeartIcon.enabled = false;
            }
        }

        private void UpdateTimer()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            // Subtracting now from the next increment time gives the time remaining until the next
            // life is added, despite the variable's name.
            TimeSpan timeSinceLastLifeWasLost = _livesInventory.GetNextIncrementTime().Subtract(now);
            string formattedDurationString = timeSinceLastLifeWasLost.ToLabelText(TimeSpanExtensions.ForceLevel.Minutes);
            timeLabel.text = L.Format(LocaKeys.SHOP_lives_refill_timer, formattedDurationString);
        }
    }
}
