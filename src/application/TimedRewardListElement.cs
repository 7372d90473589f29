/*
 * One row of the timed reward list. After Setup, every frame while the row is active, it reassigns
 * the icon from its description entry and prints the service's remaining time. Before Setup,
 * Update does nothing. Showing and hiding the row is left to its owner.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application {
    public class TimedRewardListElement : MonoBehaviour {
        public Image iconImage;
        public TextMeshProUGUI timerLabel;
        public Button tapArea;
        public RectTransform tooltipLocation;

        private TimedRewardType _rewardType;
        private TimedRewardDescriptionConfigEntry _description;
        private ITimedRewardService _timedRewardService;
        private bool _isSetup;

        public void Setup(TimedRewardType rewardType, TimedRewardDescriptionConfigEntry description,
                          ITimedRewardService timedRewardService) {

            _rewardType = rewardType;
            _description = description;
            _timedRewardService = timedRewardService;
            _isSetup = true;
        }

        private void Update() {
            if (_isSetup) {
                iconImage.sprite = _description.iconSprite;
                UpdateTimerLabel();
            }
        }

        private void UpdateTimerLabel() {
            // The value comes straight from the service and is not clamped here. The owning panel
            // shows the row only while this value is positive.
            TimeSpan timeRemaining = _timedRewardService.GetRewardTimeRemaining(_rewardType);
            string timerString = timeRemaining.ToLabelText();
            timerLabel.text = timerString;
        }
    }
}
