/*
 * Loads the world hub. It logs the start parameters, resets the time scale, always shows the
 * loading screen, and starts a performance measurement tagged with the number of unlocked cities.
 * It then replaces the current scene with Empty and then WorldHub. Finally it bootstraps the world
 * hub context with the application context and waits for the world hub root to start with the
 * parameters and the tracker.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.foundation;
using fenlevio.worldhub;

namespace fenlevio.application
{
    public class LoadWorldHubCommand : BaseAsyncCommand
    {
        [Inject]
        protected ApplicationContext _applicationContext;

        [Inject]
        protected UserDataModel _userDataModel;

        public Coroutine ExecuteAsync(WorldHubStartParameter worldHubStartParameters)
        {
            // Runs on the injected coroutine runner rather than on this command's own
            // StartCoroutine.
            return _coroutineRunner.StartRoutine(Run(worldHubStartParameters));
        }

        private IEnumerator Run(WorldHubStartParameter worldHubStartParameters)
        {
            // ToString is called directly, so the parameters must not be null.
            string paramsString = worldHubStartParameters.ToString();
            SBDebug.AddBreadcrumb($"Load WorldHub with params: {paramsString}");

            ApplicationController.SetTimeScaleToOne();

            yield return _commandFactory.Get<ShowLoadingScreenCommand>().ExecuteAsync("Load WorldHub");

            int citiesUnlocked = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
            PerformanceTrackerData performanceTrackingData = PerformanceTrackerData.WithParameter(
                "load_worldhub",
                citiesUnlocked.ToString()
            );
            TrackPerformanceCommand trackPerformanceCommand = _commandFactory.Get<TrackPerformanceCommand>().Start(
                performanceTrackingData
            );

            yield return SceneManager.LoadSceneAsync("Empty");
            yield return SceneManager.LoadSceneAsync("WorldHub");

            // Runs after WorldHub has loaded, since the bootstrap object is found in that scene.
            FindObjectOfType<WorldHubContextBootstrap>().HandleAwake(_applicationContext);
            yield return SceneRoot.GetInstance<WorldHubRoot>().Startup(
                worldHubStartParameters,
                trackPerformanceCommand
            );
        }
    }
}
