/*
 * Starts a timed-event level. It builds the gameplay parameters and asks to spend a life. Only
 * when that succeeds does it dispatch the gameplay load signal and record the level start. Null
 * parameters, which come from an unsupported event type, end the flow before any life is spent.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class StartTimedEventLevelCommand : BaseAsyncCommand
    {
        [Inject] protected ApplicationSignals _applicationSignals;

        public StartTimedEventLevelCommand()
        {
        }
        
        public Coroutine ExecuteAsync(TimedEvent timedEvent)
        {
            return _coroutineRunner.StartRoutine(Run(timedEvent));
        }

        private IEnumerator Run(TimedEvent timedEvent)
        {
            GameplayStartParameters startParameters = _commandFactory.Get<CreateTimedEventGameplayParametersCommand>().Execute(timedEvent);

            if (startParameters != null)
            {
                TrySpendingLifeCommand trySpendingLifeCommand = _commandFactory.Get<TrySpendingLifeCommand>();
                // WasSuccessful is checked only after this life-spending flow has completed.
                yield return trySpendingLifeCommand.ExecuteAsync(startParameters, false, "start_level");

                if (trySpendingLifeCommand.WasSuccessful)
                {
                    _applicationSignals.loadGameplaySignal.Dispatch(startParameters);
                    // Recorded after the dispatch; for Survival events this sets the
                    // should-fallback flag.
                    _commandFactory.Get<RecordTimedEventLevelStartedCommand>().Execute(timedEvent);
                }
            }
        }
    }
}
