/*
 * Drives a Spine character that sits in the house. It takes a wrapper as a child, runs a random
 * peeking loop while hidden, switches to flying, and turns the wrapper's throw animation event
 * into a signal. SetupWithSpineCharacter must run before the other methods, because they all use
 * the wrapper it stores.
 */
using System.Collections;
using Spine;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class PigeonHouseCharacterBehaviour : MonoBehaviour
    {
        private const string EVENT_THROW = "throw";

        private SpineCharacterWrapper _characterWrapper;

        public ParticleSystem hideParticleSystem;

        public Signal pigeonThrowsHingeSignal = new Signal();

        private static readonly SpineCharacterAnimationSet ANIMSET_FLY = new SpineCharacterAnimationSet("flyStart", "flyLoop", "hide");

        private static readonly SpineCharacterAnimationSet ANIMSET_HIDE = new SpineCharacterAnimationSet(null, null, null);

        private Coroutine _idleRoutine;

        public void SetupWithSpineCharacter(SpineCharacterWrapper spineCharacter) {
            _characterWrapper = spineCharacter;
            // Passing false for worldPositionStays keeps the wrapper's local offset, so it sits
            // relative to this object.
            _characterWrapper.transform.SetParent(transform, false);
            _characterWrapper.gameObject.SetActive(true);
            _characterWrapper.characterAnimationEventSignal.AddListener(HandleCharacterAnimationEvent);
        }

        public void PlayIdleAnimations() {
            hideParticleSystem.Play(true);
            _characterWrapper.SwitchToAnimationSet(ANIMSET_HIDE, false);
            // Stopping any previous routine first keeps at most one idle loop running.
            StopIdleRoutine();
            _idleRoutine = StartCoroutine(IdleRoutine());
        }

        public void PlayFly() {
            // The idle loop is stopped so that no further peeks are started while flying.
            StopIdleRoutine();
            _characterWrapper.SwitchToAnimationSet(ANIMSET_FLY, false);
            AudioEngine.Instance.PlaySFX(Sounds.Gameplay.PIGEON_LEAVE_HOUSE, false, 0, 1f, 2f, false);
        }

        public void PlayThrowAnimation() {
            _characterWrapper.InterruptWithOneShotAnimation("throwScrew");
        }

        private void StopIdleRoutine() {
            if (_idleRoutine != null) {
                StopCoroutine(_idleRoutine);
                _idleRoutine = null;
            }
        }

        private IEnumerator IdleRoutine() {
            yield return new WaitForSeconds(3f);
            while (true) {
                // Multiplies the current x scale by -1 about half the time, so each cycle either
                // keeps or mirrors the current facing rather than setting a fixed direction.
                transform.localScale = new Vector3(transform.localScale.x * ((!(UnityEngine.Random.value > 0.5)) ? 1 : (-1)), transform.localScale.y, transform.localScale.z);
                _characterWrapper.InterruptWithOneShotAnimation((!(UnityEngine.Random.value > 0.5f)) ? "peek2" : "peek1");
                // Waits for the one-shot peek to finish before timing the 3 to 10 second pause.
                // The second wait covers an interruption, such as PlayThrowAnimation, that starts
                // during that pause.
                while (_characterWrapper.IsAnimationSetInterrupted()) {
                    yield return null;
                }

                float waitTime = UnityEngine.Random.Range(3f, 10f);
                yield return new WaitForSeconds(waitTime);
                while (_characterWrapper.IsAnimationSetInterrupted()) {
                    yield return null;
                }
            }
        }

        private void HandleCharacterAnimationEvent(Spine.Event e) {
            string name = e.Data.Name;
            // Only the throw event is forwarded as a signal; any other event name just logs a
            // warning.
            if (name != null && name == "throw") {
                pigeonThrowsHingeSignal.Dispatch();
            } else
                Debug.LogWarning("Unhandled event in character animation.");
        }
    }
}
