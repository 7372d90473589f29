/*
 * Modal dialog counting down to the unlock of the lowest time-locked level segment seen. When
 * server time is available, it shows the online panel and refreshes the day, hour, minute and
 * second labels every frame. Once the unlock time is reached it dismisses itself with
 * UnlockNextTimeLockedSegment. Without server time it shows only the offline panel. The Ok button
 * dismisses with Ok; the close button and back dismiss with Cancel.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class TimeLockedLevelsEndOfContentDialogRoot : AnimatedModalSceneRoot<TimeLockedLevelsEndOfContentDialogRoot.Result> {
        [Inject]
        protected IDateTimeService _dateTimeService;

        [Inject]
        protected CommandFactory _commandFactory;

        public enum Result {
            Cancel,
            Ok,
            UnlockNextTimeLockedSegment
        }

        public GameObject onlinePanel;
        public TextMeshProUGUI daysLabel;
        public TextMeshProUGUI hoursLabel;
        public TextMeshProUGUI minutesLabel;
        public TextMeshProUGUI secondsLabel;
        public GameObject offlinePanel;
        public Button okButton;
        public Button closeButton;

        /// <summary>
        /// Set only when the online countdown starts; while it is false, Update does nothing.
        /// </summary>
        bool isCountingTowardsUnlock = false;
        System.DateTime timeOfUnlock;

        public override void OnPostConstruct() {
            okButton.AddClickListener(HandleOkButton);
            closeButton.AddClickListener(HandleCloseButton);

            // Both panels are hidden first, so exactly one ends up active.
            onlinePanel.SetActive(false);
            offlinePanel.SetActive(false);

            var isOnline = _dateTimeService.IsServerTimeInitialized();
            if (isOnline) {
                var lowestTimeLockedLevelSegmentSeen = _commandFactory.Get<GetLowestTimeLockedLevelSegmentSeenCommand>().Execute();
                var lowestTimeLockedLevelSegmentSeenTimeStamp = lowestTimeLockedLevelSegmentSeen.unlockUnixTimestamp;

                timeOfUnlock = DateTimeHelper.UnixTimeStampToDateTime(lowestTimeLockedLevelSegmentSeenTimeStamp);
                isCountingTowardsUnlock = true;
                onlinePanel.SetActive(true);
            } else {
                offlinePanel.SetActive(true);
            }
        }

        protected void Update() {
            if (isCountingTowardsUnlock && !IsDismissed()) {
                var now = _dateTimeService.Now(DateTimeType.Server);

                var diff = timeOfUnlock.Subtract(now);

                // Each label shows one TimeSpan component, so 26 h 5 min 9 s left shows as 01, 02,
                // 05, 09.
                daysLabel.text = string.Format("{0:D2}", diff.Days);
                hoursLabel.text = string.Format("{0:D2}", diff.Hours);
                minutesLabel.text = string.Format("{0:D2}", diff.Minutes);
                secondsLabel.text = string.Format("{0:D2}", diff.Seconds);

                // Clearing the flag before Dismiss keeps later frames from dismissing again.
                if (diff.Ticks <= 0) {
                    isCountingTowardsUnlock = false;
                    Dismiss(Result.UnlockNextTimeLockedSegment);
                }
            }
        }

        void HandleOkButton() {
            Dismiss(Result.Ok);
        }

        void HandleCloseButton() {
            Dismiss(Result.Cancel);
        }

        /// <summary>
        /// Back acts like the close button.
        /// </summary>
        protected override bool HandleBackButton() {
            Dismiss(Result.Cancel);
            return true;
        }
    }
}
