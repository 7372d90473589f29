/*
 * Chooses at city startup between tutorials and moving the player forward automatically. Both
 * tutorial checks are made up front, and city tutorials run before on-demand ones. Only when
 * neither will show does it focus on the next level or building and then auto-open the next level
 * with the gameplay results.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupTutorialsOrGoToNextLevelCommand : BaseAsyncCommand
    {
        public Coroutine ExecutyAsync(GameplayResultsParameters gameplayResultsParameters)
        {
            return StartCoroutine(Run(gameplayResultsParameters));
        }

        private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters)
        {
            TryShowingCityTutorialsCommand tryShowingCityTutorialsCommand = _commandFactory
                .Get<TryShowingCityTutorialsCommand>();
            TryShowingOnDemandTutorialCommand<CityStartupOnDemandTutorialData> tryShowingOnDemandTutorialsCommand = _commandFactory
                .Get<TryShowingOnDemandTutorialCommand<CityStartupOnDemandTutorialData>>();

            //  Determine if it makes sense to auto-go forward, which occurs only when no tutorials are shown
            bool willShowCityTutorial = tryShowingCityTutorialsCommand.WillShowTutorial();
            // Both answers are taken before any tutorial runs, so whatever a tutorial does cannot
            // change whether the auto-forward step below happens.
            bool willShowOnDemandTutorial = tryShowingOnDemandTutorialsCommand.WillShowTutorial(new CityStartupOnDemandTutorialData());

            //  Start City tutorial(s) first
            if (willShowCityTutorial)
            {
                yield return tryShowingCityTutorialsCommand.ExecuteAsync();
            }

            //  Start On Demand tutorial(s) after, if any
            if (willShowOnDemandTutorial)
            {
                yield return tryShowingOnDemandTutorialsCommand
                    .ExecuteAsync(new CityStartupOnDemandTutorialData());
            }

            //  Auto forward as no tutorials will be shown
            bool willShowATutorial = willShowCityTutorial || willShowOnDemandTutorial;
            if (!willShowATutorial)
            {
                // Focusing runs first and is awaited before the auto-open step starts.
                yield return _commandFactory.Get<FocusOnNextLevelOrBuildingCommand>().ExecuteAsync(gameplayResultsParameters);
                yield return _commandFactory.Get<AutoOpenNextLevelCommand>().ExecuteAsync(gameplayResultsParameters);
            }
        }
    }
}
