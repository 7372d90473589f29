using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Legal;
using fenlevio;
using fenlevio.foundation;
using Object = UnityEngine.Object;

namespace fenlevio.application
{
	/// <summary>
	/// Shows the terms popup at most once per foreground period, unless the terms version is
	/// already accepted or the feature flag disables it.
	/// </summary>
	public class TryShowGDPRPopupAsyncCommand : AsyncCommand
	{
		[Inject] protected ITrackingService      _trackingService;
		[Inject] protected ConfigService         _configService;
		[Inject] protected FeatureFlags          _featureFlags;

		/// <summary>
		/// Static so it survives across command instances; ResetShownInThisAppForegroundPeriod
		/// clears it.
		/// </summary>
		static bool _shownInThisAppForegroundPeriod = false;

		private static readonly LocalizationConstants.Language[] NON_TMPRO_LANGUAGES = {
			LocalizationConstants.Language.ja,
			LocalizationConstants.Language.ko,
			LocalizationConstants.Language.zhs,
			LocalizationConstants.Language.zht
		};

		protected override IEnumerator Run()
		{
			if (_shownInThisAppForegroundPeriod)
				yield break;

			LocalizationConstants.Language language = LocalizationService.GetCurrentLanguage();

			InitializeTermsFromConfig( language );
			long currentVersion = GetCurrentTermsVersion();

			if (Terms.HasAccepted(currentVersion) || _featureFlags.killGDPRPopup )
				yield break;
			
			// Always run FetchState in order to send a version number up to date analytics.
			// When a new config data is fetched it will rerun FetchState.
			bool willFetchTerms = Terms.FetchState();

			// Not entirely sure the fetch is really needed
			// We used it for debugging new version numbers without deployment of a new build
			// Theoretically it will get the new version number at next run of the app
			yield return _commandFactory.Get<ConfigServiceSwitchAndFetchCommand> ().ExecuteAsync ();

			// If there were updated terms launch again
			if (willFetchTerms && Application.internetReachability != NetworkReachability.NotReachable)
			{
				// The short wait gives the terms fetch time to finish before the config is fetched
				// a second time.
				yield return new WaitForSeconds(2.0f);
				yield return _commandFactory.Get<ConfigServiceSwitchAndFetchCommand> ().ExecuteAsync ();
			}
			
			// Get the updated info
			currentVersion = GetCurrentTermsVersion();
			// The config may have changed during the fetches, so links and localisation are
			// rebuilt from the new config.
			InitializeTermsFromConfig( language );

			// Second time is now or never because the game tutorial will start next
			if (Terms.HasAccepted(currentVersion) || _featureFlags.killGDPRPopup)
				yield break;
			
			// Remove loading screen timeout timer if it exists. (When using editor settings 'FakeColdstart')
			ForceStopLoadingScreenTimeout();
			
			// Null means the default popup scene; the languages listed above use a separate scene
			// instead.
			string screenName = null;

			if (NON_TMPRO_LANGUAGES.Contains( language ))
			{
				screenName = "GDPRPopupUI";
			}

			// we don't want the popup to show multiple times
			_shownInThisAppForegroundPeriod = true;


			// Tracked as "0" when shown and "1" once accepted, both with the version being
			// offered.
			_trackingService.TrackGDPRPopup( "0", currentVersion );

			LoadSceneAdditiveCommand<GDPRPopupRoot> cmd = _commandFactory.Get<LoadSceneAdditiveCommand<GDPRPopupRoot>>();
			yield return cmd.ExecuteAsync( screenName );

			GDPRPopupRoot root = cmd.LoadedSceneRoot;
			root.Configure();

			yield return root.FadeIn();

			// Waits for the button press; there is no other way out, so the flow blocks until the
			// player accepts.
			while ( !root.IsDismissed )
			{
				yield return null;
			}

			// Acceptance is recorded before the fade out, so a quit during the fade still counts
			// as accepted.
			Terms.OnAccepted( currentVersion );

			_trackingService.TrackGDPRPopup( "1", currentVersion );

			yield return root.FadeOut();
			Object.Destroy( root.gameObject );

			TermsLocalisation.Unload();
		}

		/// <summary>
		/// Stops every loading screen timeout, so the screen is not timed out while waiting on the
		/// player.
		/// </summary>
		private static void ForceStopLoadingScreenTimeout()
		{
			var timeoutBehaviours = UnityEngine.Object.FindObjectsOfType<TimeoutBehaviour>();
			foreach (var tb in timeoutBehaviours)
			{
				tb.StopTimeoutRoutine();
			}
		}

		public static void ResetShownInThisAppForegroundPeriod()
		{
			_shownInThisAppForegroundPeriod = false;
		}

		/// <summary>
		/// Unless the config says otherwise, platform and language query parameters are appended to
		/// each link. On Android the terms link gains "&amp;p=android&amp;l=" followed by the
		/// language code.
		/// </summary>
		private void InitializeTermsFromConfig( LocalizationConstants.Language language )
		{
			GDPRPopupConfig config = _configService.GetConfig<GDPRPopupConfig>();

			string termsLink  = config.termsLink;
			string policyLink = config.policyLink;
			string platform   = "&p=all";

			if ( Application.platform == RuntimePlatform.Android )
			{
				platform = "&p=android";
			}
			else if ( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				platform = "&p=ios";
			}
			// The language is looked up again here rather than taken from the parameter.
			string language_param = "&l=" + LocalizationConstants.LanguageToHelpshiftCode(LocalizationService.GetCurrentLanguage());
			
			if ( !config.doNotModifyTermsLink )
			{
				termsLink += platform + language_param;
			}

			if ( !config.doNotModifyPolicyLink )
			{
				policyLink += platform  + language_param;
			}

			string current_language_string = language.ToString();
			TermsLocalisation.Initialize( current_language_string, 
				                          termsLink, 
				                          policyLink, 
				                          config.localizationJsons);
		}

		private long GetCurrentTermsVersion()
		{
			GDPRPopupConfig config = _configService.GetConfig<GDPRPopupConfig>();
			return config.version;
		}
	}
}
