/*
 * Runs city startup as one coroutine. It sets up the freeze-frame engine, loads assets and syncs
 * user data, then runs a check that may reset the application. If no reset happens, it does the
 * loading-screen work, hides the loading screen, and hands the gameplay results to the
 * after-loading step.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class CityStartupCommand : BaseAsyncCommand {
        [Inject] protected ApplicationSignals _applicationSignals;

        public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters, TrackPerformanceCommand trackPerformanceCommand) {
            return StartCoroutine(Run(gameplayResultsParameters, trackPerformanceCommand));
        }

        private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters, TrackPerformanceCommand trackPerformanceCommand) {
            _commandFactory.Get<SetupCityFreezeFrameEngineCommand>().Execute();

            yield return _commandFactory.Get<CityStartupLoadAssetsCommand>().ExecuteAsync();
            yield return _commandFactory.Get<SyncUserDataCommand>().ExecuteAsync();
            _commandFactory.Get<SetCurrentlyLoadedCityCommand>().Execute();

            // If the loaded city is past the highest unlocked city, the coroutine stops here: the
            // loading screen is not hidden and contextFinishedLoading is not dispatched.
            var willResetApplication = _commandFactory.Get<ResetApplicationIfLoadedCityGreaterThanMaxUnlockedCityCommand>().Execute();
            if (willResetApplication) {
                yield break;
            }

            yield return _commandFactory.Get<CityStartupDuringLoadingScreenCommand>().ExecuteAsync();
            // Not yielded: the hide starts, and the code goes straight on to stop tracking and
            // dispatch the City loaded signal.
            _commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync("City");

            // The performance command is optional; a null one is simply not stopped.
            if (trackPerformanceCommand != null) {
                trackPerformanceCommand.Stop();
            }
            _applicationSignals.contextFinishedLoading.Dispatch("City");

            yield return _commandFactory.Get<CityStartupAfterLoadingScreenCommand>().ExecuteAsync(gameplayResultsParameters);
        }
    }
}
