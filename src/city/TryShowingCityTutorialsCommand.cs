/*
 * Shows city node tutorials one after another. A tutorial is eligible when it belongs to the
 * current city, its trigger condition holds, and it is not yet completed. Each loop pass rebuilds
 * the eligible list and runs the first entry through TutorialRoutine. The loop stops when nothing
 * is eligible or the context becomes invalid. WillShowTutorial applies the same filter without
 * running anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio.city
{
    public class TryShowingCityTutorialsCommand : BaseTryShowingTutorialCommand
    {
        #region Injections
        
        [Inject] protected CityModel _cityModel;
        [Inject] protected ContextModel _contextModel;
        
        #endregion

        public bool WillShowTutorial()
        {
            // This builds the full filtered list on each call.
            return GetValidTutorials().Count > 0;
        }

        public Coroutine ExecuteAsync()
        {
            return StartCoroutine(Run());
        }
        
        private IEnumerator Run()
        {
            if (_tutorialsModel.isTutorialRunning)        yield break;          // no other tutorial running
            if (!_contextModel.IsCurrentContextValid())   yield break;          // context-based execution control
            
            // All tutorials that can be shown with current data 
            
            var tryShowingNext = true;
            do
            {
                // The list is recomputed after every tutorial so that changes made by the previous
                // tutorial affect what comes next.
                var nextTutorials = GetValidTutorials();
                if (nextTutorials.Count > 0)
                {
                    // Note:
                    // If more than one tutorial is valid it's ambigous, which one is meant to be shown.
                    // Therefore I just show the first one.
                
                    var tutorial = nextTutorials[0];
                
                    var command = _commandFactory.Get(tutorial.commandType) as BaseTutorialCommand;
                    var tutorialData = new TutorialRoutineData
                    {
                        tutorialId = tutorial.tutorialId,
                        tutorialCommand = command
                    };
                
                    yield return StartCoroutine(TutorialRoutine(tutorialData));
                    // This is set only after a tutorial coroutine has finished.
                    DidShowTutorial = true;

                    // The context can change while a tutorial runs, so it is checked again before
                    // trying the next tutorial.
                    if (!_contextModel.IsCurrentContextValid())
                    {
                        tryShowingNext = false;
                    }
                }
                else
                {
                    tryShowingNext = false;
                }
            } while (tryShowingNext);
        }
        
        private List<CityNodeTutorial> GetValidTutorials()
        {
            var validTutorials = new List<CityNodeTutorial>();

            var currentCityIndex = _cityModel.GetCityIndex();
            
            // Matches keep the order of nodeTutorials, which is why index 0 in Run is the earliest
            // matching entry.
            foreach (var tutorial in _tutorialsModel.nodeTutorials)
            {
                if (tutorial.path.city != currentCityIndex)        // only show tutorials of current city
                    continue;
                
                var shouldShowTutorial = false;
            
                // Each trigger maps to one CityModel check on the tutorial's path. Any other
                // trigger value throws and aborts the whole scan.
                switch (tutorial.trigger)
                {
                    case CityNodeTutorial.Trigger.LevelUnlocked:
                        shouldShowTutorial = _cityModel.IsLevelUnlocked(tutorial.path);
                        break;
                    
                    case CityNodeTutorial.Trigger.BuildingUnlocked:
                        shouldShowTutorial = _cityModel.IsBuildingUnlocked(tutorial.path);
                        break;
                    
                    case CityNodeTutorial.Trigger.BuildingHasEnoughBuilders:
                        shouldShowTutorial = _cityModel.HasEnoughBuildersForBuilding(tutorial.path);
                        break;
                    
                    default:
                        throw new UnityException("Unsupported trigger type: " + tutorial.trigger);
                }

                // A tutorial whose trigger holds is still skipped once its id is recorded as
                // completed.
                if (shouldShowTutorial && !_cityModel.IsTutorialCompleted(tutorial.tutorialId))
                {
                    validTutorials.Add(tutorial);
                }
            }
            
            return validTutorials;
        }
    }
}
