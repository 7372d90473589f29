/*
 * Runs the city's startup steps as one coroutine while the loading screen is up, calling injected
 * commands in a fixed order. Most steps run synchronously one after another. Two steps suspend the
 * coroutine until they finish: loading the downloaded timed-event theme and setting up the city
 * engine. Several steps run only when their feature flag is on. The city UI root is set up, and
 * the city UI cameras are deactivated, only when the map UI is not in use.
 */
using UnityEngine;
using System.Collections;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
	public class CityStartupDuringLoadingScreenCommand : AsyncCommand
	{
		[Inject] protected ILifeRequestsService _lifeRequestsService;
		[Inject] protected FeatureFlags _featureFlags;
		[Inject] protected MapUIModel _mapUIModel;

		protected override IEnumerator Run()
		{
			//city config related
			_commandFactory.Get<LoadCityConfigAndSetupMetagameCommand>().Execute();
			_commandFactory.Get<BuildCityTutorialsModelCommand>().Execute();
			_commandFactory.Get<CityProgressEnsureIntegrityCommand>().Execute();
			_commandFactory.Get<fenlevio.application.AwardPendingCoinsFromMigrationCommand>().Execute();
			// Life at risk is resolved as a non-win that happened outside gameplay.
			_commandFactory.Get<fenlevio.application.ResolveLifeAtRiskCommand>().Execute(didWin: false, isOutsideGameplay: true);
			_commandFactory.Get<RefreshDailyChallengeModelCommand>().Execute();
			_commandFactory.Get<RefreshTimedEventsCommand>().Execute();
			_commandFactory.Get<StartDownloadRequiredTimedEventContentCommand>().Execute();
			// The content download is started first, then the coroutine waits here for the theme
			// load. This way the raw content service is initialised only after the theme load has
			// finished.
			yield return _commandFactory.Get<fenlevio.application.LoadDownloadedRequiredTimedEventBasicThemeCommand>().ExecuteAsync();
			_commandFactory.Get<fenlevio.application.InitRawContentServiceCommand>().Execute();

			// setup missions, so results of FTUE session are instantly completed on city show.
			_commandFactory.Get<UpdateMissionsCommand>().Execute();

			_commandFactory.Get<AdWheelRefreshVideoAdsCommand>().Execute();
			_commandFactory.Get<AdWheelCheckForDailyResetCommand>().Execute();
			_commandFactory.Get<CheckForDailyVideoAdCapsResetCommand>().Execute();

			//startup no input, start map music
			var playMusicData = new fenlevio.application.PlaySoundCommand.Data().ConfigureAsMusic(Sounds.Music.MAIN_THEME, Sounds.Music.MAP_MUSIC_VOLUME);
			_commandFactory.Get<fenlevio.application.PlaySoundCommand>().Execute(playMusicData);

			//setup city
			yield return _commandFactory.Get<SetupCityEngineCommand>().ExecuteAsync();
			_commandFactory.Get<SetupCityUICommand>().Execute();

			_commandFactory.Get<SetupPigeonDroneEngineCommand>().Execute();

			_lifeRequestsService.RefreshInbox(); //can do directly because just bootstrapping, not all services need to be up for this bootstrapping to work correctly

			_commandFactory.Get<UpdateUserPropertiesForPushNotificationsCommand>().Execute();
            
            _commandFactory.Get<UpdateServerTimeForTimeLockedLevelsCommand>().Execute();
            _commandFactory.Get<UpdateServerTimeInCityModelCommand>().Execute();

			_commandFactory.Get<EnsureLastRevealedMonumentInCityCommand>().Execute();
			_commandFactory.Get<ConfigureCloudsVisibilityCommand>().Execute();

			// When a flag is false its commands are skipped entirely, with no other path taken.
			if (_featureFlags.piggyBank)
			{
				_commandFactory.Get<CheckForNewPiggyBankCommand>().Execute();
			}
			if (_featureFlags.coffeeRush)
			{
				// Inside the coffee rush block, the at-risk loss is resolved before the time-over
				// and new-qualification checks run.
				_commandFactory.Get<fenlevio.application.LoseCoffeeRushAtRiskCommand>().Execute();
				_commandFactory.Get<CheckForCoffeeRushTimeOverCommand>().Execute();
				_commandFactory.Get<CheckForNewCoffeeRushQualificationCommand>().Execute();
			}

			if (_featureFlags.dailyDeal)
			{
				_commandFactory.Get<fenlevio.application.CleanUpDailyDealProgressCommand>().Execute();
			}

			// The resource bar is set up in every case, while the city UI root depends on whether
			// the map UI is in use.
			SceneRoot.GetInstance<ResourceBarRoot>().SetupAfterUserDataSync();

			if (!_mapUIModel.IsUsingMapUI)
			{
				SceneRoot.GetInstance<CityUIRoot>().SetupAfterUserDataSync();
				_commandFactory.Get<DeactivateCityUICamerasCommand>().Execute();
			}

			// Achievements are unlocked last, after every model update above has run.
			_commandFactory.Get<UnlockCityAchievementsCommand>().Execute();
			_commandFactory.Get<UnlockCityBuildingsAchievementsCommand>().Execute();
		}

	}
}
