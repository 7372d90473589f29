/*
 * Shared flow for commands that pick a recommended level, scroll the city map to it and open its
 * start dialog. Subclasses supply the node through GetNodePath and the dialog highlights through
 * GetDialogHighlights. ExecuteAsync stores optional tracking data and runs Run. Run stops with a
 * log when the node is invalid or belongs to a city other than the current one. Otherwise it sends
 * show-me tracking if data was given, focuses the node under an input lock, and hands off to
 * HandleLevelSelectedCommand.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public abstract class BaseOpenRecommendedLevelCommand : BaseAsyncCommand
    {
        [Inject] protected CityModel _cityModel;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected IBlockInputEngine _blockInputEngine;
        [Inject] protected ICityEngine _cityEngine;
        [Inject] protected ITrackingService _trackingService;
        [Inject] protected IDateTimeService _dateTimeService;

        /// <summary>
        /// Kept in a field because Run reads it after ExecuteAsync returns. Each call overwrites
        /// it, and null skips tracking.
        /// </summary>
        private ShowMeButtonFlowTrackingData _showMeButtonFlowTrackingData;

        public Coroutine ExecuteAsync(ShowMeButtonFlowTrackingData showMeButtonFlowTrackingData = null)
        {
            _showMeButtonFlowTrackingData = showMeButtonFlowTrackingData;
            return _coroutineRunner.StartRoutine(Run());
        }

        protected IEnumerator Run()
        {
            var candidate = GetNodePath();
            if (!candidate.IsValid())
            {
                SBDebug.LogWarning("Could not find matching levels", "Type: " + GetType().Name);
                yield break;
            }

            var currentCity = _cityModel.GetCityIndex();
            if (candidate.city != currentCity)
            {
                SBDebug.LogError($"Wrong city for {GetType()} Trying to open {candidate} in {currentCity}");
                yield break;
            }

            if (_showMeButtonFlowTrackingData != null)
            {
                // The level name is formatted from the node plus its current tier, so it must be
                // set before the tracking call.
                _showMeButtonFlowTrackingData.LevelName = new TierPath(candidate, _cityModel.GetCurrentTier(candidate)).ToFormattedId();
                _trackingService.TrackShowMeButton(_showMeButtonFlowTrackingData);
            }

            // Input stays locked only while the camera focuses on the node. It is released before
            // the level dialog opens.
            var lockToken = _blockInputEngine.LockInput("Scroll to recommended level");
            yield return _cityEngine.FocusOnLevelNode(candidate);

            _blockInputEngine.UnlockInput(lockToken);

            yield return _commandFactory.Get<HandleLevelSelectedCommand>()
                .ExecuteAsync(candidate, GetDialogHighlights(), _showMeButtonFlowTrackingData);
        }

        protected abstract NodePath GetNodePath();

        protected abstract StartLevelDialogHighlightData GetDialogHighlights();
    }
}
