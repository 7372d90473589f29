using System.Collections;
using UnityEngine;
using fenlevio.application;


namespace fenlevio.city
{
    public class CityStartupOnDemandTutorialData
    {
    }
    
    /// <summary>
    /// T is the data passed to the trigger check of an on-demand tutorial command.
    /// </summary>
    public class TryShowingOnDemandTutorialCommand<T> : BaseTryShowingTutorialCommand
    {
        #region Injections
        
        [Inject] protected CityModel _cityModel;
        [Inject] protected UserDataModel _userDataModel;
        [Inject] protected ContextModel _contextModel;
        
        #endregion
        
        /// <summary>
        /// Also preconfigures the matching command, because trigger checking and setup happen in
        /// the same call.
        /// </summary>
        public bool WillShowTutorial(T data)
        {
            return FindAndPreconfigureValidTutorial(data) != null;
        }

        public Coroutine ExecuteAsync(T data)
        {
            return StartCoroutine(Run(data));
        }
        
        private IEnumerator Run(T data)
        {
            if (_tutorialsModel.isTutorialRunning)        yield break;          // no other tutorial running
            if (!_contextModel.IsCurrentContextValid())   yield break;          // context-based execution control
            
            var tutorialData = FindAndPreconfigureValidTutorial(data);

            if (tutorialData != null)
            {
                yield return StartCoroutine(TutorialRoutine(tutorialData));
                DidShowTutorial = true;
            }
        }
        
        //starting at the first available tutorial in the list 
        //(already sorted - just in case when implementing new tutorials - order has to be considered)
        //check if tutorial should be shown and if so return preconfigured command
        private TutorialRoutineData FindAndPreconfigureValidTutorial(T data)
        {
            // Progress is compared as city first and then level, so any later city passes the
            // check regardless of level.
            var currentProgessTierPath = _userDataModel.GetProgress().GetMaxTierPath();

            foreach (var tutorial in _tutorialsModel.onDemandTutorials)
            {
                //skip already completed tutorials
                if (_cityModel.IsTutorialCompleted(tutorial.tutorialId)) 
                    continue;
                
                // if it is the same node, only show if level is larger than required level
                var isCorrectLevelProgress = 
                    currentProgessTierPath.City > tutorial.requiredNodePathProgress.city ||
                   (currentProgessTierPath.City == tutorial.requiredNodePathProgress.city && 
                    currentProgessTierPath.Level >= tutorial.requiredNodePathProgress.level);
                    
                if (!isCorrectLevelProgress)
                    continue;

                var tutorialCommand = _commandFactory.Get(tutorial.commandType) as BaseOnDemandTutorialCommand<T>;
                // Skips entries whose command is not an on-demand command for this T, and entries
                // whose trigger check fails; the first match wins.
                if (tutorialCommand == null || !tutorialCommand.EvaluateTriggerConditionsAndPreconfigure(data))
                    continue;
                
                return new TutorialRoutineData
                {
                    tutorialId = tutorial.tutorialId,
                    tutorialCommand = tutorialCommand
                };
            }

            // Null means no tutorial qualifies; Run then shows nothing.
            return null;
        }
    }
    
}
