/*
 * Counts taps on a collider, and on the eighth tap of a quick streak it plays a break-apart
 * animation and dispatches OnExplodeSignal. Each tap plays a sound whose pitch rises with the
 * streak, restarts a 0.7 s cooldown and dispatches OnTapSignal. Update resets the counter once the
 * cooldown runs out, so taps more than 0.7 s apart start the count over. Start records each part's
 * local position, and the animation's completion restores those positions after the parts fly
 * apart and fade.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using fenlevio.foundation;
using Alsanor.Signals;
using fenlevio.application;

namespace fenlevio.city
{
    [RequireComponent(typeof(Collider2D))]
    public class PigeonDroneExplosionButton : MonoBehaviour, IPointerClickHandler
    {
        public Transform partsParent;
        public SpriteRenderer leftPart;
        public SpriteRenderer middlePart;
        public SpriteRenderer rightPart;
        public SpriteRenderer roofLeftPart;
        public SpriteRenderer roofRightPart;

        public Collider2D collider2DHere;

        /// <summary>
        /// Taps needed in one streak; counting up from zero, the eighth tap reaches this value.
        /// </summary>
        private const int EXPLOSION_THRESHOLD = 8;
        private const float CLICK_COOLDOWN = 0.7f;

        private int       _clickCounter;
        private float     _cooldown;
        /// <summary>
        /// Filled in Start, so Start must run before an explosion can restore the parts.
        /// </summary>
        private Dictionary<SpriteRenderer, Vector3> _partsLocalPosition;

        public Signal OnExplodeSignal = new Signal();
        public Signal OnTapSignal     = new Signal();

        protected void Start()
        {
            _partsLocalPosition = new Dictionary<SpriteRenderer, Vector3>()
            {
                { leftPart, leftPart.transform.localPosition },
                { middlePart, middlePart.transform.localPosition },
                { rightPart, rightPart.transform.localPosition },
                { roofLeftPart, roofLeftPart.transform.localPosition },
                { roofRightPart, roofRightPart.transform.localPosition }
            };
            // The parts stay hidden until DroneExplosionAnimation shows them.
            partsParent.gameObject.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Pitch uses the count before this tap: 0.9 on the first tap, and 0.9 + 0.25 × 7/8 ≈
            // 1.119 on the eighth.
            AudioEngine.Instance.PlaySFX(Sounds.City.PIGEON_SELECTED, false, pitch: (0.9f + 0.25f * (_clickCounter / 8.0f)));

            _cooldown = CLICK_COOLDOWN;
            _clickCounter++;
            OnTapSignal.Dispatch();

            if (_clickCounter >= EXPLOSION_THRESHOLD)
            {
                Explode();
                // Resetting after Explode means the next tap starts a new streak at pitch 0.9.
                Reset();
            }
        }

        protected void Update()
        {
            if (_cooldown > 0)
            {
                // Each frame the cooldown is counted down by the frame time, so a streak survives
                // only while taps keep arriving within 0.7 s of each other.
                _cooldown -= Time.deltaTime;
            }
            else
            {
                // Runs every frame while no streak is active, which keeps the counter and cooldown
                // at zero.
                Reset();
            }
        }

        private void Explode()
        {
            DroneExplosionAnimation();
			OnExplodeSignal.Dispatch();
        }

        private void Reset()
        {
            _clickCounter   = 0;
            _cooldown       = 0;
        }

        private void DroneExplosionAnimation()
        {
            // With the collider disabled, no taps arrive until OnComplete enables it again, so a
            // second explosion cannot start during the animation.
            collider2DHere.enabled = false;
            partsParent.gameObject.SetActive(true);
            // Once unparented, the parts keep their world placement however this object moves,
            // until OnComplete reattaches them.
            partsParent.parent = null;

            // Each part moves by a relative offset and turns over 0.5 s with OutSine easing, and
            // fades from 0.2 s to 0.5 s, so every inserted tween ends at 0.5 s.
            var _explosionSequence = TweenFactory
                .CityMapSequence()
                .Insert(0.2f, leftPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, leftPart.transform.DOLocalRotate(new Vector3(0, 0f, 45f), 0.5f, RotateMode.Fast).SetEase(Ease.OutSine))
                .Insert(0.0f, leftPart.transform.DOLocalMove(new Vector3(-3f, -0.1f), 0.5f).SetRelative().SetEase(Ease.OutSine))
                .Insert(0.2f, middlePart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, middlePart.transform.DOLocalRotate(new Vector3(0, 0f, 20f), 0.5f, RotateMode.Fast).SetEase(Ease.OutSine))
                .Insert(0.0f, middlePart.transform.DOLocalMove(new Vector3(-2f, -1f), 0.5f).SetRelative().SetEase(Ease.OutSine))
                .Insert(0.2f, rightPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, rightPart.transform.DOLocalRotate(new Vector3(0, 0f, -30f), 0.5f, RotateMode.Fast).SetEase(Ease.OutSine))
                .Insert(0.0f, rightPart.transform.DOLocalMove(new Vector3(3f, -0.1f), 0.5f).SetRelative().SetEase(Ease.OutSine))
                .Insert(0.2f, roofLeftPart.DOFade(0.0f, 0.3f))
                .Insert(0.0f, roofLeftPart.transform.DOLocalRotate(new Vector3(0, 0f, 40f), 0.5f, RotateMode.Fast).SetEase(Ease.OutSine))
                .Insert(0.0f, roofLeftPart.transform.DOLocalMove(new Vector3(-1f, 2f), 0.5f).SetRelative().SetEase(Ease.OutSine))
                .Insert(0.2f, roofRightPart.DOFade(0f, 0.3f))
                .Insert(0.0f, roofRightPart.transform.DOLocalRotate(new Vector3(0, 0f, -20f), 0.5f, RotateMode.Fast).SetEase(Ease.OutSine))
                .Insert(0.0f, roofRightPart.transform.DOLocalMove(new Vector3(1f, 1f), 0.5f).SetRelative().SetEase(Ease.OutSine))
                .OnComplete(() =>
                {
                    collider2DHere.enabled = true;
                    partsParent.gameObject.SetActive(false);
                    partsParent.parent = transform;
                    partsParent.transform.localPosition = Vector3.zero;

                    foreach (var kvp in _partsLocalPosition)
                    {
                        // Restores full opacity after the fade.
                        kvp.Key.color = Color.white;
                        // Sets the world rotation to identity rather than to a stored value, while
                        // positions come from the values saved in Start.
                        kvp.Key.transform.rotation = Quaternion.identity;
                        kvp.Key.transform.localPosition = kvp.Value;
                    }
                });
        }
    }
}
