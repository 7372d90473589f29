/*
 * Loads a treasure hunt event's overview background scene, keeps only its background component
 * under a given container, and destroys the remaining loaded root.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class LoadTreasureHuntOverviewBackgroundCommand : BaseAsyncCommand
	{
	    [Inject]
        protected ContentService _contentService;

        private TimedEvent _timedEvent;
        
        public TreasureHuntThemeBackground TimedEventOverviewBackground { get; private set; }

        /// <summary>
        /// The event is stored first because the coroutine reads its content id after starting;
        /// callers can yield on the returned coroutine and then read the background property.
        /// </summary>
        public Coroutine ExecuteAsync(TimedEvent timedEvent, RectTransform backgroundPanelContainer)
        {
            _timedEvent = timedEvent;
            return _coroutineRunner.StartRoutine(LoadOverviewBackgroundAndParentToRoutine(backgroundPanelContainer));
        }

        private IEnumerator LoadOverviewBackgroundAndParentToRoutine(Transform parent)
        {
            var operation = _contentService.GetTimedEventContentLoader().LoadTreasureHuntOverviewBackgroundScene(_timedEvent.config.contentId);
            yield return operation.Await();
                        
            var backgroundRoot = operation.GetResult();
            
            TimedEventOverviewBackground = backgroundRoot.background;
            // The background is moved out before the root is destroyed, since destroying a
            // GameObject also destroys its children; false keeps local rather than world
            // placement.
            TimedEventOverviewBackground.transform.SetParent(parent, false);

            Object.Destroy(backgroundRoot.gameObject);
        }

    }
}
