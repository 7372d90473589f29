using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
    /// <summary>
    /// Decides whether a city tutorial tied to a specific situation should be shown, and starts it.
    /// Run exits if a tutorial is already running. Otherwise it scans the on-demand tutorials for
    /// the current city and takes the first one whose trigger matches the context and which is not
    /// yet completed. The context also returns data: for the monument build screen it receives the
    /// resource types the player lacks.
    /// </summary>
    public class TryShowingOnDemandTutorialCommand : BaseTryShowingTutorialCommand
    {
        [Inject]
        public CityModel _cityModel { private get; set; }

        public Coroutine ExecuteAsync (OnDemandTutorialContext tutorialContext)
        {
            return StartCoroutine(Run(tutorialContext));
        }

        IEnumerator Run (OnDemandTutorialContext tutorialContext)
        {
            if (_tutorialsModel.isTutorialRunning)
            {
                yield break;
            }

            var validTutorial = GetValidTutorial(tutorialContext);
            if (validTutorial != null)
            {
                // in onDemand tutorials, e.g. build monument, we don't want to add the context to
                // the list of already run contexts, since we may need to show the tutorial several times depending on the circumstances.
                _tutorialsModel.currentOnDemandTutorialContext = tutorialContext;
                // StartCoroutine runs TutorialRoutine synchronously up to its first yield, so the
                // context is set only during that first part and cleared immediately after.
                StartCoroutine(TutorialRoutine(validTutorial));
                _tutorialsModel.currentOnDemandTutorialContext = null;
                // Set as soon as the tutorial starts, not when it finishes.
                DidShowTutorial = true;
            }
        }

        CityOnDemandTutorial GetValidTutorial (OnDemandTutorialContext tutorialContext)
        {
            var currentCity = _cityModel.city;

            foreach (var tutorial in Tutorials.GetCityOnDemandTutorials())
            {
                if (tutorial.city != currentCity)
                {
                    continue;
                }

                bool isValid = false;
                switch (tutorial.trigger)
                {
                    case CityOnDemandTutorial.Trigger.OpenBuildingScreen:
                        if (tutorialContext.isOpeningBuildMonumentScreen)
                        {
                            var monumentNodeConfig = _cityModel.cityConfig.GetMonumentNodeConfig(tutorialContext.nodePath);
                            var cost = monumentNodeConfig.GetBuildPrice();
                            var resources = _cityModel.GetResources();

                            // Valid only when the player cannot afford the build price. For
                            // example, if the cost is 5 of one resource and only 3 are owned, the
                            // tutorial applies and that resource's type goes into
                            // missingResourceTypes.
                            isValid = !resources.ContainsResourceCollection(cost);

                            if (isValid)
                            {
                                var missingResources = resources.GetMissingResources(cost);
                                tutorialContext.missingResourceTypes = missingResources.GetResources().ConvertAll(resource => resource.type);
                            }
                        }
                        break;

                    default:
                        // Any trigger other than OpenBuildingScreen throws, even if the context
                        // would not match it.
                        throw new UnityException("Unsupported trigger type: " + tutorial.trigger);
                }

                // A completed tutorial is skipped and the scan moves on to later ones.
                if (isValid && !_cityModel.IsTutorialCompleted(tutorial.tutorialId))
                {
                    return tutorial;
                }
            }

            return null;
        }
    }

    public class OnDemandTutorialContext
    {
        public NodePath nodePath;
        public bool isOpeningBuildMonumentScreen;
        /// <summary>
        /// Written by GetValidTutorial only when a monument tutorial matches.
        /// </summary>
        public List<Resource.Type> missingResourceTypes;
    }
}
