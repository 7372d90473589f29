using System;
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class ConfigServiceSwitchAndFetchCommand : BaseAsyncCommand
	{
		private const int WAIT_IF_CONFIG_OLDER_THAN_DAYS = 1;
		private const float WAIT_FOR_CONFIGS_TIMEOUT = 3.0f;

		[Inject]
		protected ConfigService _configService;
		[Inject]
		protected FeatureFlags _featureFlags;
		[Inject]
		protected IDateTimeService _dateTimeService;
		[Inject]
		protected ITrackingService _trackingService;

		public UnityEngine.Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}
		
		private IEnumerator Run()
		{
			// Activates settings fetched in an earlier session before anything reads them, so
			// flags are refreshed right after the switch.
			_configService.SwitchToPendingConfigs();
			_featureFlags.UpdateValues();
			_trackingService.SetAbTests(_configService.GetAbTestGroups());
			// Starts a new fetch whose result stays pending until the next switch.
			_configService.FetchConfigs();

			DateTime timeStampOfLastSuccessfulFetch = _configService.TimeOfLastSuccessfulFetch();
			DateTime now = _dateTimeService.Now(DateTimeType.Utc);
			// Strictly more than one day since the last successful fetch counts as stale; exactly
			// 24 hours does not.
			bool wasLongAgoSinceLastSuccessfulFetch = (now.Subtract(timeStampOfLastSuccessfulFetch) > TimeSpan.FromDays(WAIT_IF_CONFIG_OLDER_THAN_DAYS));

			// If the last fetch was a long time ago or the user is recovering from a corrupt file situation, stop the user from playing 
			// and wait for us to download a new balancing.json before resuming to play.
			if (wasLongAgoSinceLastSuccessfulFetch || (LocalHistory.Instance.isInSafeModeAfterError))
			{
				// Blocks startup for at most three seconds while a fetch is running.
				yield return StartCoroutine(WaitForConfigsRoutine());
			}
			
			// always run this command, that is actually data independant
			_commandFactory.Get<SetupQualityOptionsCommand>().Execute();
		}
		
		private IEnumerator WaitForConfigsRoutine()
		{
			// Progress reads 0 while fetching and 1 once done, which ends the wait before the
			// timeout.
			yield return _commandFactory.Get<WaitWhileLoadingCommand>().ExecuteAsync(WAIT_FOR_CONFIGS_TIMEOUT, L.Format(LocaKeys.LOADING_waiting_for_configs), delegate { return _configService.IsFetching() ? 0f : 1f; });
			
			// Switches a second time so settings that arrived during the wait take effect now.
			_configService.SwitchToPendingConfigs();
			_featureFlags.UpdateValues();
			_trackingService.SetAbTests(_configService.GetAbTestGroups());
		}
	}
}
