using System.Collections;
using UnityEngine;
using Versioning;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// When the balancing demands a newer app version than this one (GeneralConfig.forceUpdateTo),
	/// sends the player to the store page and holds the game there: the command never finishes,
	/// so whatever waits on it never runs. "0.0.0" means no forced update.
	/// </summary>
	public class CheckForForceUpdateCommand : BaseAsyncCommand
	{
		[Inject]
		protected ConfigService _configService;

		[Inject]
		protected ITrackingService _trackingService;

		public Coroutine ExecuteAsync()
		{
			return StartCoroutine(Run());
		}

		private IEnumerator Run()
		{
			GeneralConfig generalConfig = _configService.GetConfig<GeneralConfig>();
			Version requiredVersion = Version.GetVersionFromString(generalConfig.forceUpdateTo);
			Version ourVersion = Version.Load();
			if (!ourVersion.IsLowerThan(requiredVersion))
			{
				yield break;
			}

			SBDebug.AddBreadcrumb("Force update to " + generalConfig.forceUpdateTo);
			_trackingService.TrackEvent("force_update");
			string updateUrl = generalConfig.updateURLs.GetURL(SbsEnvironment.CurrentEnvironment);
			if (!string.IsNullOrEmpty(updateUrl))
			{
				Application.OpenURL(updateUrl);
			}
			while (true)
			{
				yield return null;
			}
		}
	}
}
