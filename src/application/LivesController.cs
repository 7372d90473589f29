/*
 * Drives life regeneration. Once constructed, it listens to the timer engine's per-second signal
 * and on each tick runs UpdateLivesCommand with the current UTC time. It stops listening when
 * deconstructed.
 */
using System;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class LivesController : BaseCommandController
    {
        [Inject]
        protected ITimerServiceEngine _timerServiceEngine;

        [Inject]
        protected IDateTimeService _dateTimeService;

        public LivesController()
        {
        }

        protected override void OnPostConstruct ()
        {
            _timerServiceEngine.perSecondUpdateSignal.AddListener(HandlePerSecondUpdate);
        }

        protected override void OnDeconstruct ()
        {
            // Removes the same handler that OnPostConstruct added, so no tick reaches a
            // deconstructed controller.
            _timerServiceEngine.perSecondUpdateSignal.RemoveListener(HandlePerSecondUpdate);
        }

        private void HandlePerSecondUpdate ()
        {
            DateTime now = _dateTimeService.Now(DateTimeType.Utc);
            _commandFactory.Get<UpdateLivesCommand>().Execute(now);
        }
    }
}
