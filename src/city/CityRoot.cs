/*
 * Scene root for the city; it starts the city by running CityStartupCommand with the gameplay
 * results and the performance tracking command, and it returns the coroutine so the caller can
 * wait for startup to finish.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public class CityRoot : SceneRoot
    {
        [Inject] protected CommandFactory _commandFactory;

        public Coroutine Startup(GameplayResultsParameters gameplayResultsParameters, TrackPerformanceCommand trackPerformanceCommand)
        {
            return _commandFactory.Get<CityStartupCommand>().ExecuteAsync(gameplayResultsParameters, trackPerformanceCommand);
        }
    }
}
