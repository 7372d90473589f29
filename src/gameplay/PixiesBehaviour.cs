/*
 * Drives one pixie's visuals and movement and reports progress through two signals. Activation
 * scales the pixie up, then asks for a bubble. A flight moves it toward a target over FLIGHT_TIME
 * seconds and reports arrival. An idle move takes it to a given Y, then asks for a bubble again.
 * Setup must run before activation, because activation kills the spin sequence that Setup builds.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class PixiesBehaviour : DataBehaviour<PixiesData>
    {
        private const float FLIGHT_TIME = 1f;

        public readonly Signal<PixiesData> reachedTargetSignal = new Signal<PixiesData>();
        public readonly Signal<PixiesData> requestBubbleSignal = new Signal<PixiesData>();

        private Sequence _animationSequence;

        public void Setup()
        {
            // Endless spin: a half-turn in 0.5 s, then the rest of the turn over FLIGHT_TIME,
            // looping forever. SetUpdate(true) runs it on unscaled time, so it keeps spinning
            // while Time.timeScale is 0.
            _animationSequence = DOTween.Sequence()
                .SetRecyclable(true)
                .SetUpdate(true)
                .SetLoops(-1)
                .Insert(0, transform.DORotate(new Vector3(0, 0, 180), .5f).SetEase(Ease.Linear))
                .Insert(.5f, transform.DORotate(new Vector3(0, 0, 360), FLIGHT_TIME).SetEase(Ease.Linear));
        }

        public Coroutine StartFlyToTargetRoutine(Transform target)
        {
            return StartCoroutine(FlyToTargetRoutine(target));
        }

        public Coroutine StartActivationRoutine()
        {
            return StartCoroutine(ActivationRoutine());
        }

        public Coroutine StartRemoveRoutine()
        {
            return StartCoroutine(RemoveAnimation());
        }

        public Coroutine StartIldeRoutine(float idlePosition)
        {
            return StartCoroutine(IldeRoutine(idlePosition));
        }

        private IEnumerator FlyToTargetRoutine(Transform target)
        {
            Vector3 flyFromPosition = transform.position;
            float flyingTime = 0f;

            while (flyingTime < FLIGHT_TIME)
            {
                // Time is added before the move, so the first frame already takes a step and the
                // last step can push t past 1; Vector3.Lerp clamps t, so the pixie ends exactly on
                // the target.
                flyingTime += Time.deltaTime;
                // target.position is read on every frame, so the pixie follows a moving target for
                // as long as its bubble stays in the Grid state.
                if (data.targetBubbleData.state == BubbleState.Grid)
                {
                    transform.position = Vector3.Lerp(flyFromPosition, target.position, flyingTime / FLIGHT_TIME);
                }
                else
                {
                    // When the target leaves the grid mid-flight, the target is cleared and a new
                    // bubble is requested instead of reporting arrival.
                    data.targetBubbleData = null;
                    requestBubbleSignal.Dispatch(data);
                    yield break;
                }

                yield return null;
            }

            reachedTargetSignal.Dispatch(data);
        }

        private IEnumerator ActivationRoutine()
        {
            _animationSequence.Kill(false);
            yield return transform.DOScale(2f, .3f)
                .WaitForCompletion();
            requestBubbleSignal.Dispatch(data);
        }

        private IEnumerator RemoveAnimation()
        {
            yield return transform.DOScale(0f, .3f)
                .WaitForCompletion();
        }

        private IEnumerator IldeRoutine(float idlePosition)
        {
            yield return transform
                .DOMoveY(idlePosition, .5f)
                .WaitForCompletion();
            requestBubbleSignal.Dispatch(data);
        }
    }
}
