/*
 * Loads the background scene for a timed event's level and exposes it through the public
 * backgroundSceneRoot field once the coroutine has finished. Treasure Hunt loads the scene by
 * event type and content id. Survival loads the scene for the event's current stage. Any other
 * type logs an error and leaves the field null.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public class LoadTimedEventLevelBackgroundCommand : BaseAsyncCommand
    {
        [Inject] protected ContentService _contentService;

        /// <summary>
        /// Read this only after the coroutine returned by ExecuteAsync completes; until then it is
        /// null, and it also stays null when nothing was loaded.
        /// </summary>
        public BackgroundSceneRoot backgroundSceneRoot;

        public LoadTimedEventLevelBackgroundCommand()
        {
        }
        
        public Coroutine ExecuteAsync(TimedEvent timedEvent)
        {
            return StartCoroutine(Run(timedEvent));
        }

        private IEnumerator Run(TimedEvent timedEvent)
        {
            string timedEventContentId = timedEvent.config.contentId;
            IAssetLoadOperation<BackgroundSceneRoot> loadBackgroundOperation = null;

            if (timedEvent.Type == TimedEventConstants.Type.TreasureHunt)
            {
                loadBackgroundOperation = _contentService.GetTimedEventContentLoader().
                    LoadLevelBackgroundScene(timedEvent.Type, timedEventContentId);
            }
            else if (timedEvent.Type == TimedEventConstants.Type.Survival)
            {
                SurvivalTimedEvent survivalEvent = (SurvivalTimedEvent) timedEvent;
                loadBackgroundOperation = _contentService.GetTimedEventContentLoader().
                    LoadSurvivalLevelBackgroundScene(timedEventContentId, survivalEvent.GetCurrentStageEnum());;
            }
            else
            {
                SBDebug.LogError("Level loading for event type " + timedEvent.Type + " not defined.");
            }

            // Cleared before awaiting, so a result from an earlier run does not stay in place.
            backgroundSceneRoot = null;

            if (loadBackgroundOperation != null)
            {
                yield return loadBackgroundOperation.Await();
                // GetResult is read only after Await has completed.
                backgroundSceneRoot = loadBackgroundOperation.GetResult();
            }
        }
    }
}
