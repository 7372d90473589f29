/*
 * Dispatches perSecondUpdateSignal once per second from a coroutine started in Start. Between
 * dispatches it waits on one reused ReusableWaitForSecondsRealtime(1) instance, and loops until
 * Unity stops the coroutine.
 */
using UnityEngine;
using System.Collections;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.application {
    public class TimerServiceEngine : BaseEngine, ITimerServiceEngine {

        public TimerServiceEngine() {
            perSecondUpdateSignal = new Signal();
        }

        public Signal perSecondUpdateSignal { get; private set; }

        protected void Start() {
            StartCoroutine(PerSecondUpdate());
        }

        IEnumerator PerSecondUpdate() {
            var waitInstruction = new ReusableWaitForSecondsRealtime(1);

            while (true) {
                // A throwing listener is logged, so the loop keeps running and later ticks still
                // fire.
                try {
                    perSecondUpdateSignal.Dispatch();
                } catch (System.Exception exception) {
                    SBDebug.LogError(exception, "Error in TimerServiceEngine's attempt to dispatch per second update");
                }

                yield return waitInstruction;
            }
        }
    }
}
