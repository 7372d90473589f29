/*
 * Panel that lists the timed rewards the player currently holds. Setup runs once and clones a row
 * from the template for every reward type, and each row opens its reward's tooltip when tapped.
 * After that, Update shows a row only while its reward has time left, unless the panel has been
 * frozen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application {
    public class TimedRewardsListPanel : MonoBehaviour {
        public TimedRewardListElement elementPrefab;

        private ITimedRewardService _timedRewardService;
        private ITimedRewardDescriptionConfig _rewardDescriptions;
        private CommandFactory _commandFactory;
        private Camera _uiCamera;
        private bool _isSetup;
        private readonly System.Collections.Generic.Dictionary<TimedRewardType, TimedRewardListElement> _elements = new System.Collections.Generic.Dictionary<TimedRewardType, TimedRewardListElement>();
        private bool _shouldUpdate = true;

        public void Setup(ITimedRewardService timedRewardService, ITimedRewardDescriptionConfig rewardDescriptions, CommandFactory commandFactory, Camera uiCamera) {
            // Later calls are ignored, so the services and camera passed in the first call stay in
            // use.
            if (!_isSetup) {
                _timedRewardService = timedRewardService;
                _rewardDescriptions = rewardDescriptions;
                _commandFactory = commandFactory;
                _uiCamera = uiCamera;

                // The template is deactivated before cloning, so it never appears in the list
                // itself and the clones are copied from an inactive object.
                elementPrefab.gameObject.SetActive(false);

                IEnumerable<TimedRewardType> allTypes = TimedRewardTypeHelper.GetAllTypes();

                foreach (TimedRewardType rewardType in allTypes) {
                    TimedRewardListElement element = CreateNewElement();
                    TimedRewardDescriptionConfigEntry description = _rewardDescriptions.GetConfigTimedRewardItemType(rewardType);
                    element.Setup(rewardType, description, _timedRewardService);

                    // In C# the foreach variable is fresh on each iteration, so each listener
                    // keeps its own reward type.
                    element.tapArea.AddClickListener(() => { HandleElementTap(rewardType); });

                    _elements[rewardType] = element;
                }

                _isSetup = true;
            }
        }

        /// <summary>
        /// Freezing only stops the visibility toggling in Update. Rows keep their current shown or
        /// hidden state, and visible rows keep refreshing their own timer labels.
        /// </summary>
        public void FreezeDisplayLabels() {
            _shouldUpdate = false;
        }

        public void UnfreezeDisplayLabels() {
            _shouldUpdate = true;
        }

        private void HandleElementTap(TimedRewardType type) {
            TimedRewardListElement element = _elements[type];
            _commandFactory.Get<ShowTimedRewardTooltipCommand>().ExecuteAsync(type, element.tooltipLocation, _uiCamera);
        }

        private void Update() {
            if (_isSetup && _shouldUpdate) {
                foreach (KeyValuePair<TimedRewardType, TimedRewardListElement> entry in _elements) {
                    TimedRewardType rewardType = entry.Key;
                    TimeSpan timeRemaining = _timedRewardService.GetRewardTimeRemaining(rewardType);
                    entry.Value.gameObject.SetActive(timeRemaining.TotalSeconds > 0.0);
                }
            }
        }

        private TimedRewardListElement CreateNewElement() {
            TimedRewardListElement element = Instantiate(elementPrefab);
            // worldPositionStays is false, so the clone takes its placement from the panel rather
            // than keeping the prefab's world position.
            element.transform.SetParent(transform, false);
            element.gameObject.SetActive(false);
            return element;
        }
	}
}
