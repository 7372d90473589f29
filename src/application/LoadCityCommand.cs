using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Command to load the current city.
    /// May also initiate a download of the current city.
    /// </summary>
    public class LoadCityCommand : BaseAsyncCommand
    {
        [Inject]
        protected IPaymentService _paymentService;
        
        [Inject]
        protected ContentService _contentService;

        [Inject]
        protected ApplicationContext _applicationContext;

        [Inject]
        protected ICDNService _cdnService;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected ITrackingService _trackingService;

        /// <summary>
        /// Passing null gameplay results means the city is entered without returning from a level.
        /// An application launch skips the loading screen and the early sync.
        /// </summary>
        public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters, bool isApplicationLaunch = false)
        {
            return StartCoroutine(Run(gameplayResultsParameters, isApplicationLaunch));
        }

        private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters, bool isApplicationLaunch)
        {
            SBDebug.AddBreadcrumb("Load City");

            // The crosslink service for native banners need to be initialized before city loading.
            _commandFactory.Get<InitNativeCrosslinkServiceCommand>().Execute();
            _commandFactory.Get<UpdateNativeCrosslinkKeywordsCommand>().Execute();
            _commandFactory.Get<RefreshNativeCrosslinkCommand>().Execute(NativeCrosslinkType.FlyIn);
            _commandFactory.Get<RefreshNativeCrosslinkCommand>().Execute(NativeCrosslinkType.QuitScreen);

            if (!isApplicationLaunch)
            {
                // On a launch the loading screen is assumed to be showing already, so it is only
                // shown when coming from another scene.
                yield return _commandFactory.Get<ShowLoadingScreenCommand>().ExecuteAsync("Load City");
            }
            ApplicationController.SetTimeScaleToOne();
            if (!isApplicationLaunch)
            {
                // When coming from a level, user data is synced before the config fetch. On a
                // launch the sync happens later, after payment initialization.
                yield return _commandFactory.Get<SyncUserDataCommand>().ExecuteAsync();
            }

            // The authentication for SBS is independet of the CitySelection or userDevice.
            // by the first start of the game we have to authenticate the device with SBS manually.
            SbsService.AuthenticateSBS(_trackingService);
            
            // The force update check runs after the config fetch and before any cleanup of
            // downloaded files.
            yield return _commandFactory.Get<ConfigServiceSwitchAndFetchCommand>().ExecuteAsync();
            yield return _commandFactory.Get<CheckForForceUpdateCommand>().ExecuteAsync();
            yield return _commandFactory.Get<TryShowGDPRPopupAsyncCommand>().ExecuteAsync();

            // because there is a lot of storage is our downloaded files it cleans possilby 
            // unused files up. In this case it also better because it check if the old contents are running.
            // Thiskind of cleaning up is placed here because it should happen after the update check and
            // also alway happen when this command is coming form a level.
            if (isApplicationLaunch && _featureFlags.deleteUnusedDownloads)
            {
                // File cleanup runs only on a launch and only when the feature flag is set.
                _cdnService.RemoveUnusedFiles();
            }

            _paymentService.TryInitialize();
            if (isApplicationLaunch)
            {
                yield return _commandFactory.Get<SyncUserDataCommand>().ExecuteAsync();
            }
            // The correct current city must be set before its id is read below.
            _commandFactory.Get<SetCorrectCityInLoadCityCommand>().Execute(gameplayResultsParameters);

            string cityId = _commandFactory.Get<GetCurrentCityIdCommand>().Execute();
            bool hasCity = _contentService.HasCityAvailable(cityId);

            // Missing city content is marked and then waited for. If the content is still missing
            // afterwards, the abort command moves the player to the world hub instead.
            if (!hasCity)
            {
                _commandFactory.Get<MarkCityForDownloadCommand>().Execute(cityId);

                yield return StartCoroutine(WaitWhileDownloadingCityIfOnlineRoutine(() => _contentService.HasCityAvailable(cityId)));

                // The availability is checked again because the wait can end on a timeout or with
                // no network, without the download having finished.
                hasCity = _contentService.HasCityAvailable(cityId);
                if (!hasCity)
                {
                    _commandFactory.Get<AbortCityLoadingAndJumpToWorldHubCommand>().Execute();
                    // skip the execution of the whole LoadCityCommand when there is no city available after download
                    yield break;
                }
            }

            // The city is selected only after its content is confirmed available, which avoids the
            // error that the select command logs otherwise.
            _commandFactory.Get<SelectCurrentCityContentCommand>().Execute();

            // The next city and the other content are queued only after the current city is
            // confirmed, so they never compete with the wait above.
            string upcomingCityId = _commandFactory.Get<GetUpcomingCityIdToDownloadCommand>().Execute();
            if (upcomingCityId != null)
            {
                _commandFactory.Get<MarkCityForDownloadCommand>().Execute(upcomingCityId);
            }

            _commandFactory.Get<MarkGenSrcForDownloadIfProgressHighEnoughCommand>().Execute();
            _commandFactory.Get<MarkHatsForDownloadCommand>().Execute();
            _commandFactory.Get<MarkCityMiniaturesForDownloadCommand>().Execute();
            _commandFactory.Get<MarkCollectionsForDownloadCommand>().Execute();

            yield return StartCoroutine(LoadCityRoutine(gameplayResultsParameters));
        }

        private IEnumerator WaitWhileDownloadingCityIfOnlineRoutine(IsDoneDownloadingCheck isDoneCheck)
        {
            // If we actually have an internet connection
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // Give up after 10 seconds and progress without a city
                const float maxDownloadWaitTime = 10;
                // Real time is used so that the time scale does not stretch or shrink the 10
                // second limit.
                float startTime = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup - startTime < maxDownloadWaitTime && !isDoneCheck())
                {
                    yield return null;
                }
            }
            
            // If we don't have internet, there's nothing we can do right now
        }

        private delegate bool IsDoneDownloadingCheck();

        private IEnumerator LoadCityRoutine(GameplayResultsParameters gameplayResultsParameters)
        {
            string cityId = _commandFactory.Get<GetCurrentCityIdCommand>().Execute();
            PerformanceTrackerData performanceTrackingData = PerformanceTrackerData.WithParameter(
                "load_city",
                cityId
            );
            TrackPerformanceCommand trackPerformanceCommand = _commandFactory.Get<TrackPerformanceCommand>().Start(
                performanceTrackingData
            );

            // Loading the empty scene first unloads the previous scene before the city scene is
            // loaded.
            yield return SceneManager.LoadSceneAsync("Empty");
            yield return SceneManager.LoadSceneAsync("City");

            // The context bootstrap must receive the application context before the city root
            // starts up.
            FindObjectOfType<CityContextBootstrap>().HandleAwake(_applicationContext);
            yield return SceneRoot.GetInstance<CityRoot>().Startup(gameplayResultsParameters, trackPerformanceCommand);
        }
    }
}
