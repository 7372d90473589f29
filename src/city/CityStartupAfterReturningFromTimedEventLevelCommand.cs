/*
 * After a timed-event level, looks up the timed event the level was played for and opens its
 * overview, passing whether the objective was completed. ShouldInterruptRegularStartupSequence
 * tells the caller that the overview was launched and that the normal startup should stop. It
 * stays false when no event with that id is found.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    public class CityStartupAfterReturningFromTimedEventLevelCommand : BaseAsyncCommand
    {
        //-- Properties -----------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Properties
		
        public bool ShouldInterruptRegularStartupSequence{
            get; private set;
        }


        #endregion

        //-- Constructors ---------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Constructors
		
        public CityStartupAfterReturningFromTimedEventLevelCommand()
			: base()
        {
        }

        #endregion

        //-- Dependencies ---------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Dependencies

        [Inject]
        protected ITimedEventsService _timedEventsService;

        #endregion

        //-- Methods --------------------------------------------------------------
        //-------------------------------------------------------------------------
        #region Methods
		
        public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters){
            // Run contains no yield apart from yield break, so Unity runs it to the end inside
            // StartCoroutine, and the flag is already set when this method returns.
            return StartCoroutine(Run(gameplayResultsParameters));
        }

        private IEnumerator Run(GameplayResultsParameters gameplayResultsParameters){
            var timedEventUuid = gameplayResultsParameters.startParameters.timedEvent.id;
            var timedEvent = _timedEventsService.GetTimedEvent(timedEventUuid);
            if (timedEvent == null) {
                SBDebug.LogError("Could not find timed event with id: " + timedEventUuid, null);
                yield break;
            }
            // The overview command is started without waiting for it to finish; the flag is set
            // right after it is launched.
            _commandFactory.Get<ShowTimedEventOverviewCommand>().ExecuteAsync(timedEvent, gameplayResultsParameters.isObjectiveComplete);
            ShouldInterruptRegularStartupSequence = true;
        }

        #endregion
    }
}
