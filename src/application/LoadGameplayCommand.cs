/*
 * Loads a gameplay level. It logs a breadcrumb, resets the time scale, shows the loading screen
 * unless launching, and starts a performance measurement. It then replaces the current scene with
 * Empty and then Gameplay. Once the scene is loaded, it bootstraps the gameplay context with the
 * application context and waits for the gameplay root's startup, which receives the start
 * parameters and the running tracker.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// Command to load gameplay with specific parameters.
    /// </summary>
    public class LoadGameplayCommand : BaseAsyncCommand
    {
        [Inject]
        protected ApplicationContext _applicationContext;

        public Coroutine ExecuteAsync(GameplayStartParameters data, bool isApplicationLaunch = false)
        {
            return StartCoroutine(Run(data, isApplicationLaunch));
        }

        private IEnumerator Run(GameplayStartParameters data, bool isApplicationLaunch)
        {
            string loadingMessage = $"Loading level: {data.levelName}";
            // The node path and tier are appended only for a valid tier path; the level name is
            // always logged.
            if (data.tierPath.IsValid())
            {
                loadingMessage += $", nodePath: {data.tierPath.nodePath}, tier: {data.tierPath.tier}";
            }
            SBDebug.AddBreadcrumb(loadingMessage);

            ApplicationController.SetTimeScaleToOne();

            if (!isApplicationLaunch)
            {
                yield return _commandFactory.Get<ShowLoadingScreenCommand>().ExecuteAsync("Load Gameplay");
            }

            PerformanceTrackerData performanceData = PerformanceTrackerData.WithLevel(
                "load_level",
                data.tierPath.ToFormattedId()
            );
            bool isTierPathValid = data.tierPath.IsValid();
            // The second argument is true for an invalid tier path; the tracker is handed on to
            // GameplayRoot.Startup.
            TrackPerformanceCommand trackPerformanceCommand = _commandFactory.Get<TrackPerformanceCommand>().Start(performanceData, !isTierPathValid);

            // Both loads use single mode, so Empty replaces the current scene before Gameplay
            // replaces Empty.
            yield return SceneManager.LoadSceneAsync("Empty");
            yield return SceneManager.LoadSceneAsync("Gameplay");

            // Must follow the scene load, since the bootstrap object only exists once the Gameplay
            // scene is loaded.
            FindObjectOfType<GameplayContextBootstrap>().HandleAwake(_applicationContext);
            yield return SceneRoot.GetInstance<GameplayRoot>().Startup(data, trackPerformanceCommand);
        }
    }
}
