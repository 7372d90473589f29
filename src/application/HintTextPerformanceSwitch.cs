/*
 * Measures how long each city loading screen stays up and keeps a moving average of that time in
 * LocalHistory. From the average and two thresholds in LoadingScreenConfig, it decides whether
 * hints can be read in time. StartMeasureLoadingTime must be called before
 * EndMeasureLoadingTimeAndStoreResult. The end call updates the average, re-evaluates the hint
 * flag, saves LocalHistory when the flag changes, and sends a tracking event when its feature flag
 * is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
    public class HintTextPerformanceSwitch : IHintTextPerformanceSwitch
    {
	    private DateTime _startLoadingTime;
	    private readonly ITrackingService _trackingService;
	    private readonly ConfigService _configService;
	    private readonly IDateTimeService _dateTimeService;
	    private readonly FeatureFlags _featureFlags;

	    public HintTextPerformanceSwitch(ITrackingService trackingService, ConfigService configService, IDateTimeService dateTimeService, FeatureFlags featureFlags)
	    {
		    _trackingService = trackingService;
		    _configService = configService;
		    _dateTimeService = dateTimeService;
		    _featureFlags = featureFlags;
	    }

        /// <summary>
        /// Reads the flag stored in LocalHistory, which EndMeasureLoadingTimeAndStoreResult
        /// updates.
        /// </summary>
        public bool HasEnoughTimeToReadLoadingScreenHints => LocalHistory.Instance.hasEnoughTimeToReadLoadingScreenHints;

		public void StartMeasureLoadingTime()
		{
			_startLoadingTime = _dateTimeService.Now(DateTimeType.Local);
		}

		public void EndMeasureLoadingTimeAndStoreResult()
		{
			var localHistoryInstance = LocalHistory.Instance;
			var loadingTime = _dateTimeService.Now(DateTimeType.Local) - _startLoadingTime;
			var loadingScreenTimeInSeconds = (float)loadingTime.TotalSeconds;
			// A non-positive average counts as no history, so the first measurement is taken as it
			// is.
			if (localHistoryInstance.averageCityLoadingScreenTime <= 0)
			{
				localHistoryInstance.averageCityLoadingScreenTime = loadingScreenTimeInSeconds;
			}
			else
			{
				// Moves the average 20% toward the new time. For example, an average of 10 s and a
				// new time of 5 s give 10 + (5 − 10) × 0.2 = 9 s.
				localHistoryInstance.averageCityLoadingScreenTime = Mathf.Lerp(localHistoryInstance.averageCityLoadingScreenTime , loadingScreenTimeInSeconds, 0.2f); 
			}

			UpdateLoadingTimeEnoughForInfoText();
			if (_featureFlags.trackLoadingScreenInfo)
			{
				TrackLoadingScreenInfo(loadingScreenTimeInSeconds);
			}

		}

		private void UpdateLoadingTimeEnoughForInfoText()
		{
			LocalHistorySerialized localHistoryInstance = LocalHistory.Instance;
			var hasEnoughTimeToReadLoadingScreenHints = localHistoryInstance.hasEnoughTimeToReadLoadingScreenHints;
			var averageCityLoadingScreenTimeInSeconds = localHistoryInstance.averageCityLoadingScreenTime;

			if (_configService != null)
			{
				// Two thresholds give hysteresis. Hints turn off only when the average drops below
				// hideHintsWhenLessThanSeconds and turn back on only when it rises above
				// showHintsWhenMoreThanSeconds, so an average between them keeps the current
				// state. Without a config service, the stored flag is kept.
				var config = _configService.GetConfig<LoadingScreenConfig>();

				// lower threshold
				if (hasEnoughTimeToReadLoadingScreenHints && averageCityLoadingScreenTimeInSeconds < config.hideHintsWhenLessThanSeconds)
				{
					hasEnoughTimeToReadLoadingScreenHints = false;
				}
				// upper threshold
				else if (!hasEnoughTimeToReadLoadingScreenHints && averageCityLoadingScreenTimeInSeconds > config.showHintsWhenMoreThanSeconds)
				{
					hasEnoughTimeToReadLoadingScreenHints = true;
				}
			}

			// Saves only when the flag changes, which avoids a write after every loading screen.
			if (localHistoryInstance.hasEnoughTimeToReadLoadingScreenHints != hasEnoughTimeToReadLoadingScreenHints)
			{
				localHistoryInstance.hasEnoughTimeToReadLoadingScreenHints = hasEnoughTimeToReadLoadingScreenHints;
				LocalHistory.Save();
			}
		}

		private void TrackLoadingScreenInfo(float duration)
		{
			if (_trackingService != null)
			{
				// The duration is sent in whole milliseconds, truncated, so 2.3456 s becomes 2345.
				// The hint value is the flag as updated by this measurement.
				var context = new Dictionary<string, object> {
					{ "type", "photo_hint_text" },
					{ "duration", (int)(duration * 1000) },
					{ "hint", LocalHistory.Instance.hasEnoughTimeToReadLoadingScreenHints }
				};

				_trackingService.TrackLoadingScreenInfo(context);
			}
		}
	}
}
