/*
 * Connects application signals to the startup and scene-loading handlers, and disconnects them
 * when the controller is taken down. Launch starts a coroutine that runs the startup commands in a
 * fixed order. It waits on only some of those commands. The gameplay, city, world hub and
 * screen-list requests all check the shared context model the same way: when the current context
 * is invalid they only log a warning, and otherwise they mark it invalid before starting their
 * load command. The static Reset clears tweens, services, roots and caches, then restarts the
 * application.
 */
using System.Collections;
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Foundation.Json;
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.application
{
    public class ApplicationController : BaseCommandController
    {
        [Inject]
        protected ApplicationSignals _applicationSignals;

        [Inject]
        protected ICoroutineRunner _coroutineRunner;

        [Inject]
        protected ContextModel _contextModel;

        protected override void OnPostConstruct()
        {
            // Every listener added here has a matching removal in OnDeconstruct, so change the two
            // lists together. Otherwise a handler stays attached after the controller is taken
            // down.
            _applicationSignals.applicationLaunchSignal.AddListener(Launch);
            _applicationSignals.loadGameplaySignal.AddListener(LoadGameplay);
            _applicationSignals.loadCitySignal.AddListener(LoadCity);
            _applicationSignals.loadWorldHubSignal.AddListener(LoadWorldHub);
            _applicationSignals.loadListOfScreensSignal.AddListener(LoadListOfScreens);
            _applicationSignals.contextFinishedLoading.AddListener(HandleContextFinishedLoading);
        }

        protected override void OnDeconstruct()
        {
            _applicationSignals.applicationLaunchSignal.RemoveListener(Launch);
            _applicationSignals.loadGameplaySignal.RemoveListener(LoadGameplay);
            _applicationSignals.loadCitySignal.RemoveListener(LoadCity);
            _applicationSignals.loadWorldHubSignal.RemoveListener(LoadWorldHub);
            _applicationSignals.loadListOfScreensSignal.RemoveListener(LoadListOfScreens);
            _applicationSignals.contextFinishedLoading.RemoveListener(HandleContextFinishedLoading);
        }

        /* Command dispatched at application launch */
        public void Launch()
        {
            // Launch returns at once, and the startup sequence goes on across frames inside the
            // injected runner.
            _coroutineRunner.StartRoutine(LaunchRoutine());
        }

        IEnumerator LaunchRoutine()
        {
            /* Base configurations */
            yield return _commandFactory.Get<ConfigServiceSwitchAndFetchCommand>().ExecuteAsync();
            // The force update check starts only after the config fetch completes, because both
            // steps are yielded.
            yield return _commandFactory.Get<CheckForForceUpdateCommand>().ExecuteAsync();

            // The ExecuteAsync result is not yielded, so the routine moves on to the CDN and later
            // commands without waiting for server time.
            _commandFactory.Get<InitServerTimeCommand>().ExecuteAsync();
            _commandFactory.Get<InitCDNCommand>().Execute();

            /* Init services */
            _commandFactory.Get<InitRawContentServiceCommand>().Execute();
            _commandFactory.Get<InitVideoAdsCommand>().Execute();

            /* User data */
            _commandFactory.Get<LoadUserDataCommand>().Execute();
            // These commands use Execute without a yield, so the routine waits on none of them. It
            // waits only for the final launch load, which decides between city and gameplay.
            _commandFactory.Get<LoadCommandBucketCommand>().Execute();

            /* Tracking start */
            _commandFactory.Get<ApplicationReadyForTrackingCommand>().Execute();
            _commandFactory.Get<InitFacebookServiceCommand>().Execute();

            _commandFactory.Get<ApplicationReadyToApplyPurchases>().Execute();
            _commandFactory.Get<UpdateDeviceBasedPlayerSpendingCommand>().Execute();

            _commandFactory.Get<TrackFunnelCommand>().Execute(FunnelStep.loading_100);

            _commandFactory.Get<StashMaxLevelUnlockedCommand>().Execute();

            _commandFactory.Get<SetupQualityOptionsCommand>().Execute();

            /* Load startup screen */
            yield return _commandFactory.Get<LoadCityOrGameplayOnLaunchCommand>().ExecuteAsync();
        }

        void HandleContextFinishedLoading(string contextName)
        {
            // Adjust initialisation runs on every finished context, before the context model is
            // told which context finished.
            _commandFactory.Get<InitAdjustServiceCommand>().Execute();
            _contextModel.HandleContextFinishedLoading(contextName);
        }

        void LoadGameplay(GameplayStartParameters data)
        {
            // The context is marked invalid before the load starts. A second load signal in the
            // meantime then finds it invalid and only logs, unless something marks it valid again.
            if (_contextModel.IsCurrentContextValid()) {
               _contextModel.InvalidateCurrentContext();
               _commandFactory.Get<LoadGameplayCommand>().ExecuteAsync(data);
            } else {
                SBDebug.LogWarning("Trying to load Gameplay with invalid context");
            }
        }

        void LoadCity(GameplayResultsParameters gameplayResultsParameters)
        {
            if (_contextModel.IsCurrentContextValid()) {
                _contextModel.InvalidateCurrentContext();
                _commandFactory.Get<LoadCityCommand>().ExecuteAsync(gameplayResultsParameters);
            } else {
                 SBDebug.LogWarning("Trying to load City with invalid context");
            }
        }

        void LoadWorldHub(WorldHubStartParameter worldHubStartParameters)
        {
            if (_contextModel.IsCurrentContextValid()) {
                _contextModel.InvalidateCurrentContext();
                _commandFactory.Get<LoadWorldHubCommand>().ExecuteAsync(worldHubStartParameters);
            } else {
                 SBDebug.LogWarning("Trying to load WorldHub with invalid context");
            }
        }

        void LoadListOfScreens()
        {
            // CI_LoadListOfScreens has a Conditional attribute. In builds without the
            // SPIRIT_BUBBLES_CI symbol this call is removed, so the signal has no effect.
            CI_LoadListOfScreens();
        }

        [Conditional("SPIRIT_BUBBLES_CI")]
        void CI_LoadListOfScreens()
        {
             if (_contextModel.IsCurrentContextValid())
             {
                 _contextModel.InvalidateCurrentContext();
                 _commandFactory.Get<LoadListOfScreensCommand>().ExecuteAsync();
             }
             else
             {
                 SBDebug.LogWarning("Trying to load ListOfScreens with invalid context");
             }
        }

        public static void SetTimeScaleToOne()
        {
            // Puts Unity's global time scale back to real time, for example after a pause at 0.
            Time.timeScale = 1f;
        }

        public static void Reset()
        {
            SBDebug.AddBreadcrumb("ApplicationController::Reset");

            // Reset tears things down in order and restarts only at the very end, once all cached
            // state has been cleared.
            ConfigService.ResetSuccessfulFetchTime();
            DOTween.KillAll();

            ApplicationServicesHolder res = ApplicationServicesHolder.FindInstance();

            // A missing services holder, or a missing tracking or payment service, is skipped
            // rather than throwing.
            if (res != null)
            {
                ITrackingService trackingService = res.TrackingService;
                if (trackingService != null)
                {
                    trackingService.Reset();
                }

                IPaymentService paymentService = res.PaymentService;
                if (paymentService != null)
                {
                    paymentService.Reset();
                }
            }

            LoadingRoot.ForceHide();

            ApplicationRoot[] foundRoots = Object.FindObjectsOfType<ApplicationRoot>();
            foreach (ApplicationRoot root in foundRoots)
            {
                // Unity's Destroy takes effect at the end of the frame, so these roots still exist
                // while the rest of Reset runs.
                Object.Destroy(root.gameObject);
            }

            SceneRoot.ClearRegistry();

            ICDNService cdnService = CDNService.Instance;
            // The null-conditional skips the cache reset when there is no CDN instance.
            cdnService?.ResetFileAvailabilityCache();

            RestartApplication.Restart();
        }
    }
}
