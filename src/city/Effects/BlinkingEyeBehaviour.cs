/*
 * Makes a sprite overlay blink: after a randomised pause it toggles the overlay between closed-eye
 * and open-eye looks a set number of times, then repeats. overlayIsClosedEye says whether enabling
 * the overlay shows the closed eye, so every toggle is written relative to it.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace fenlevio.city.Effects
{
    public class BlinkingEyeBehaviour : MonoBehaviour
    {
        public SpriteRenderer eyeOverlay;
        public bool overlayIsClosedEye;

        [Header("Parameters")]
        public float timeBetweenBlinks = 5.0f;
        public int amountOfFastBlinks = 2;
        public float timeBetweenFastBlinks = 0.1f;
        public float closedEyeTime = 0.1f;
        [Range(0.0f,1.0f)]
        public float randomTimeFactor = 0.5f;
        
        
        
        protected void OnEnable()
        {
            // Starts in the open-eye look; because Unity stops coroutines on disable, the routine
            // restarts each time the object is re-enabled.
            eyeOverlay.enabled = !overlayIsClosedEye;
            StartCoroutine(BlinkingRoutine());
        }

        private IEnumerator BlinkingRoutine()
        {
            // The wait objects are reused; the fast-blink and closed-eye durations are read once
            // here, while the long wait is recomputed every cycle.
            var longWaitInstruction = new ReusableWaitForSecondsRealtime(0);
            var fastWaitInstruction = new ReusableWaitForSecondsRealtime(timeBetweenFastBlinks);
            var closedEyeWaitInstruction = new ReusableWaitForSecondsRealtime(closedEyeTime);
            while (true)
            {
                longWaitInstruction.SetDuration(GetLongWaitTime());
                yield return longWaitInstruction;
                for (var counter = 0; counter < amountOfFastBlinks; counter++)
                {
                    eyeOverlay.enabled = overlayIsClosedEye;
                    yield return closedEyeWaitInstruction;
                    eyeOverlay.enabled = ! overlayIsClosedEye;
                    yield return fastWaitInstruction;
                }
            }
        }

        private float GetLongWaitTime()
        {
            // Example: 5 s with a factor of 0.5 gives a variation of 2.5, so the pause falls
            // between 2.5 and 7.5 s.
            float longWaitTimeVariation = randomTimeFactor*timeBetweenBlinks;
            return timeBetweenBlinks + Random.Range(-longWaitTimeVariation, longWaitTimeVariation);
        }
    }
}
