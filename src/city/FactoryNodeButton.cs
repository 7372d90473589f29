/*
 * Shows a factory building's node button. ShowNecessaryVisuals shows either the built factory,
 * with its tier sprite and a resource progress bar, or a construction site that gets balloons and
 * ready-to-build particles when buildable, and it makes the button interactable only when the data
 * is visible. Once a progress bar has been set up, every frame calls UpdateProgress, which at most
 * every 0.1 unscaled seconds fills the bar and shows the upgrade button only when the bar is
 * nearly empty and a higher tier exists.
 */
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public class FactoryNodeButton : BaseBuildingNodeButton
    {
        /// <summary>
        /// Measured against Time.unscaledTime, so the bar keeps refreshing when timeScale is zero.
        /// </summary>
        private static float UPDATE_INTERVAL = 0.1f;
        /// <summary>
        /// Fraction of the highest tier's capacity below which the upgrade button may appear (2%).
        /// </summary>
        private static float UPGRADE_BUTTON_PROGRESS_THRESHOLD = .02f;

        private bool _isProgressBarDisplayed;
        private UpdateData.Factory _currentFactoryData;
        /// <summary>
        /// Starts at zero, so the first UpdateProgress call refreshes at once.
        /// </summary>
        private float _nextUpdateTime;

        protected override void AfterSetup()
        {
            EnsureHasConstructionSite();
        }

        protected override void ShowNecessaryVisuals(UpdateData data)
        {
            if (data.isVisible)
            {
                if (data.isBuilt)
                {
                    // Kept so UpdateProgress can read the tiers, the current tier index and
                    // lastTimeUsed on later frames.
                    _currentFactoryData = data.factory;

                    var description = _factoryDescriptionConfig.GetDescriptionForType(data.factory.producedResource);
                    var sprite = description.GetSprite(_currentFactoryData.currentTierIndex);
                    _button.normalSprite = sprite;
                    buildingRenderer.sprite = sprite;
                    SetBuildingRendererActive();

                    EnsureHasResourceProgressBar();

                    _resourceProgressBar.resourceIconRenderer.sprite =
                        _resourceDescriptionConfig.GetDescriptionForType(_currentFactoryData.producedResource).factoryProgressBarIcon;

                    // The bar receives every tier's capacity in tier order, then the current tier
                    // is marked on it.
                    _resourceProgressBar.Setup(_currentFactoryData.upgradeTiers.ConvertAll(tier => tier.capacity));
                    _resourceProgressBar.SetUpgradeTier(_currentFactoryData.currentTierIndex);
                    _isProgressBarDisplayed = true;
                    // Refreshes right away, but the throttle skips this if a refresh happened less
                    // than UPDATE_INTERVAL ago.
                    UpdateProgress();
                }
                else
                {
                    EnsureHasConstructionSite();
                    _constructionSite.Setup(data.buildable.buildersNeeded,
                                            data.buildable.buildersCollected,
        		                            data.buildable.builderType);
                    if (data.isBuildable)
                    {
                        EnsureHasConstructionSiteBalloons();
                        EnsureHasReadyToBuildParticles();
                    }

                }

                _button.interactable = true;
            }
            else
            {
                _button.interactable = false;
            }
        }

        void Update()
        {
            UpdateProgress();
        }

        void UpdateProgress()
        {
            if (!_isProgressBarDisplayed) { return; }

            if (_factoryDescriptionConfig == null
                || _currentFactoryData.upgradeTiers == null
                || _resourceProgressBar == null)
            {
                return;
            }

            // Throttle: recompute only after the scheduled time has passed, then schedule the next
            // one.
            if (_nextUpdateTime < Time.unscaledTime)
            {
                _nextUpdateTime = Time.unscaledTime + UPDATE_INTERVAL;

                var currentTierData = _currentFactoryData.upgradeTiers[_currentFactoryData.currentTierIndex];

                var nowUTC = _dateTimeService.Now(DateTimeType.Utc);
                // The amount produced since lastTimeUsed, using the current tier's rate and
                // capacity, up to the present UTC time.
                var currentProduced = FactoryResourceCalculator.GetAmount(
                                           currentTierData.resourcesPerMinute,
                                           currentTierData.capacity,
                                           _currentFactoryData.lastTimeUsed,
                                           nowUTC);

                // The denominator is the highest tier's capacity, not the current tier's, so the
                // fill is relative to the top tier. For example, 50 produced with tier capacities
                // 100, 200 and 400 gives a progress of 0.125.
                var highestTierData = _currentFactoryData.upgradeTiers[_currentFactoryData.upgradeTiers.Count - 1];
                var currentTierTotalCapacity = highestTierData.capacity;

                var progress = currentProduced / (float)currentTierTotalCapacity;

                _resourceProgressBar.SetProgress(progress);

                // For example, 5 of 400 gives 0.0125, which is under 0.02, so the button shows if
                // a higher tier remains.
                _resourceProgressBar.upgradeButtonRenderer.gameObject.
                    SetActive(progress < UPGRADE_BUTTON_PROGRESS_THRESHOLD && ShouldDisplayUpgradeButton());
            }
        }

        bool ShouldDisplayUpgradeButton()
        {
            // True while the current index is below the last index; with three tiers, only indices
            // 0 and 1 qualify.
            return _currentFactoryData.currentTierIndex < _currentFactoryData.upgradeTiers.Count - 1;
        }

    }

}
