/*
 * Drives one drone on the city map. Setup picks its look, and Start begins the idle hover and
 * blink loops. After that, an owner asks it to patrol an area or fly off. Patrol and fly-off share
 * _patrolRoutine and _patrolTween, so starting either one stops the running patrol. Before a long
 * move, ExclamationMarking pauses the hover sequence, bobs the drone and shows a fading mark, then
 * resumes hovering. Taps wiggle the drone, and explosions are passed on through
 * OnPigeonDroneExplodedSignal.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.application;

namespace fenlevio.city
{
    /// <summary>
    /// One selectable look. Setup applies its fields, and each flag only changes anything when
    /// true.
    /// </summary>
    [System.Serializable]
    public class PigeonDroneVisual
    {
        public Sprite pigeonDroneSprite;
        public Vector3 exhaustLocalPosition;
        public bool isExhaustInFront;
        public Vector3 eyesPosition;
        public bool areEyesScaled;
        public bool isMirrored;
    }

    public class PigeonDroneBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Dispatched with this drone when the explosion button signals an explosion. The engine
        /// listens to it to respawn the drone.
        /// </summary>
        public Signal<PigeonDroneBehaviour> OnPigeonDroneExplodedSignal = new Signal<PigeonDroneBehaviour>();

        public Transform droneTransform;
        public SpriteRenderer spriteRenderer;
        public Renderer particleSystemRenderer;
        public SpriteRenderer exclamationMark;
        public Transform eyesClosedTransform;
        public PigeonDroneExplosionButton pigeonDroneExplosionButton;
        public PigeonDroneVisual[] pigeonDroneVisual;
        /// <summary>
        /// Sorting order given to the exhaust particles only when the chosen visual has its exhaust
        /// in front.
        /// </summary>
        public int exhaustParticleEffectForegroundOrderInLayer;

        /// <summary>
        /// Running patrol enumerator, kept so PatrolAround and FlyOff can stop it before starting
        /// new movement.
        /// </summary>
        private IEnumerator _patrolRoutine = null;
        /// <summary>
        /// Current single patrol move. Killing it releases the WaitForKill in PatrolRoutine, so the
        /// loop picks a new target.
        /// </summary>
        private Sequence _patrolTween;
        private Sequence _hoverSequence;
        private Sequence _wiggleSequence;

        /// <summary>
        /// Hides the mark and closed eyes so they appear only during the alarm and blinks.
        /// </summary>
        protected void Start()
        {
            pigeonDroneExplosionButton.OnExplodeSignal.AddListener(OnExplosion);
            pigeonDroneExplosionButton.OnTapSignal.AddListener(OnTap);
            exclamationMark.gameObject.SetActive(false);
            eyesClosedTransform.gameObject.SetActive(false);
            StartCoroutine(Blink());
            StartCoroutine(Hover());
        }

        /// <summary>
        /// Called by the engine right after instantiation. Random.Range with ints excludes the
        /// upper bound, so any index from 0 to Length-1 can be picked.
        /// </summary>
        public void Setup()
        {
            PigeonDroneVisual spriteVisual = pigeonDroneVisual[Random.Range(0, pigeonDroneVisual.Length)];
            spriteRenderer.sprite = spriteVisual.pigeonDroneSprite;
            particleSystemRenderer.transform.localPosition = spriteVisual.exhaustLocalPosition;
            if (spriteVisual.isExhaustInFront)
            {
                particleSystemRenderer.sortingOrder = exhaustParticleEffectForegroundOrderInLayer;
            }
            eyesClosedTransform.localPosition = spriteVisual.eyesPosition;
            if (spriteVisual.areEyesScaled)
            {
                // The two-argument Vector3 constructor sets z to 0.
                eyesClosedTransform.localScale = new Vector3(0.8625f, 1f);
            }
            if (spriteVisual.isMirrored)
            {
                // A 180° turn about Y flips the closed eyes horizontally to match a mirrored
                // sprite.
                eyesClosedTransform.rotation = Quaternion.Euler(0f, 180f, 0f);
            }
        }

        /// <summary>
        /// The returned coroutine never finishes by itself, because PatrolRoutine loops forever.
        /// </summary>
        public Coroutine PatrolAround(Bounds areaToPatrol)
        {
            if (_patrolRoutine != null)
            {
                StopCoroutine(_patrolRoutine);
                _patrolTween.Kill();
            }
            _patrolRoutine = PatrolRoutine(areaToPatrol);
            return StartCoroutine(_patrolRoutine);
        }

        /// <summary>
        /// The area is shrunk by the sprite's extents, and then targets are inset by them again.
        /// Example: area extent x 10 and sprite extent x 1 give areaSizeX (10-1)*2 = 18, a
        /// half-width of 9, so target x falls within centre ±8. Max(0) keeps a too-small area from
        /// getting a negative size.
        /// </summary>
        private IEnumerator PatrolRoutine(Bounds area)
        {
            Bounds pigeonBounds = spriteRenderer.bounds;
            float areaSizeX = Mathf.Max(0f, (area.extents.x - pigeonBounds.extents.x) * 2f);
            float areaSizY = Mathf.Max(0f, (area.extents.y - pigeonBounds.extents.y) * 2f);
            // Dropping z puts the patrol box on the z = 0 plane.
            Bounds areaToPatrol = new Bounds(new Vector3(area.center.x, area.center.y), new Vector3(areaSizeX, areaSizY));
            while (true)
            {
                Vector3 toPosition = new Vector3(Random.Range(areaToPatrol.min.x + pigeonBounds.extents.x, areaToPatrol.max.x - pigeonBounds.extents.x), Random.Range(areaToPatrol.min.y + pigeonBounds.extents.y, areaToPatrol.max.y - pigeonBounds.extents.y));
                float flyingSpeed = 0.5f;
                // A drone outside the box, such as one just respawned or one whose area moved,
                // raises the alarm and flies at 4 units per second instead of 0.5.
                if (!areaToPatrol.Contains(transform.position))
                {
                    yield return StartCoroutine(ExclamationMarking(toPosition.x > transform.position.x));
                    flyingSpeed = 4f;
                }
                // Duration comes from distance and speed, e.g. 3 units at 0.5 gives 6 seconds.
                float duration = Vector3.Distance(transform.position, toPosition) / flyingSpeed;
                _patrolTween = TweenFactory.CityMapSequence().Append(transform.DOMove(toPosition, duration).SetEase(Ease.InOutQuad));
                // StartOverCurrentPatrolTween can kill this sequence early to make the loop choose
                // a new target from wherever the drone now is.
                yield return _patrolTween.WaitForKill();
            }
        }

        /// <summary>
        /// The fly-off move itself runs at 6 units per second with an accelerating ease.
        /// </summary>
        public Coroutine FlyOff(Vector3 toPosition)
        {
            if (_patrolRoutine != null)
            {
                StopCoroutine(_patrolRoutine);
                _patrolTween.Kill();
            }
            return StartCoroutine(FlyOffRoutine(toPosition));
        }

        /// <summary>
        /// Only the tween is killed, not the coroutine. The patrol loop therefore continues and
        /// re-checks whether the drone is inside its area.
        /// </summary>
        public void StartOverCurrentPatrolTween()
        {
            if (_patrolTween != null)
            {
                _patrolTween.Kill();
            }
        }

        private IEnumerator FlyOffRoutine(Vector3 toPosition)
        {
            yield return StartCoroutine(ExclamationMarking(toPosition.x > transform.position.x));
            float duration = Vector3.Distance(transform.position, toPosition) / 6f;
            yield return TweenFactory.CityMapSequence().Append(transform.DOMove(toPosition, duration).SetEase(Ease.InQuad)).WaitForCompletion();
        }

        /// <summary>
        /// A random 0–0.8 s delay staggers drones that are alarmed together. The drone rises 0.8
        /// over 0.15 s, and the mark appears at 0.15 s. The drone then drops back from 0.2 s while
        /// the mark swings in from a ±10° tilt and bounces, and the mark fades over the last 0.3 s
        /// before endTime (1.2–1.7 s). The caller resumes after 0.4 s, so flight starts while the
        /// mark is still visible.
        /// </summary>
        private IEnumerator ExclamationMarking(bool isGoingRight)
        {
            yield return new WaitForSeconds(Random.Range(0f, 0.8f));
            AudioEngine.Instance.PlaySFX(Sounds.City.PIGEON_SELECTED, false, 0, 1.1f, Random.Range(0.4f, 0.7f), false);
            // The tilt sign follows the flight direction.
            float markRotation = isGoingRight ? 10f : -10f;
            float endTime = Random.Range(1.2f, 1.7f);
            _hoverSequence.Pause();
            TweenFactory.CityMapSequence().Insert(0f, droneTransform.DOLocalMoveY(0.8f, 0.15f).SetRelative()).InsertCallback(0.15f, new TweenCallback(delegate()
            {
                exclamationMark.gameObject.SetActive(true);
            })).Insert(0.2f, droneTransform.DOLocalMoveY(-0.8f, 0.2f).SetRelative()).Insert(0.15f, exclamationMark.transform.DORotate(new Vector3(0f, 0f, markRotation), 1f).From().SetEase(Ease.OutQuad)).Insert(0.15f, exclamationMark.transform.DOLocalMoveY(0.4f, 0.2f).SetRelative().SetEase(Ease.OutQuad)).Insert(0.35f, exclamationMark.transform.DOLocalMoveY(-0.4f, 0.15f).SetRelative().SetEase(Ease.InQuad)).Insert(0.5f, exclamationMark.transform.DOLocalMoveY(0.1f, 0.1f).SetRelative()).Insert(0.6f, exclamationMark.transform.DOLocalMoveY(-0.1f, 0.1f).SetRelative()).Insert(endTime - 0.3f, exclamationMark.DOFade(0f, 0.3f)).OnComplete(delegate()
            {
                exclamationMark.gameObject.SetActive(false);
                // Restores full alpha, so the next alarm's fade starts from an opaque mark.
                exclamationMark.color = Color.white;
                _hoverSequence.Play();
            });
            yield return new WaitForSeconds(0.4f);
        }

        private IEnumerator Hover()
        {
            yield return new WaitForSeconds(Random.value * 0.2f);
            // With infinite yoyo loops, the drone rises 0.4 over 2 s and sinks back, again and
            // again. The random start delay keeps drones out of sync.
            _hoverSequence = TweenFactory.CityMapSequence().SetLoops(-1, LoopType.Yoyo).Insert(0f, droneTransform.DOLocalMoveY(0.4f, 2f).SetRelative().SetEase(Ease.InOutQuad));
        }

        private IEnumerator Blink()
        {
            // Created once and reused for every blink.
            WaitForSeconds blinkDuration = new WaitForSeconds(0.3f);
            while (true)
            {
                // The eyes stay open for 2–6 s, then close for 0.3 s.
                yield return new WaitForSeconds(Random.Range(2f, 6f));
                eyesClosedTransform.gameObject.SetActive(true);
                yield return blinkDuration;
                eyesClosedTransform.gameObject.SetActive(false);
            }
        }

        private void OnExplosion()
        {
            OnPigeonDroneExplodedSignal.Dispatch(this);
        }

        private void OnTap()
        {
            // Killing the previous wiggle lets rapid taps restart it from the start.
            if (_wiggleSequence != null)
            {
                _wiggleSequence.Kill();
            }
            // Rotates to -5°, then +2.5°, then back to 0 over 0.15 s. OnKill clears the field so
            // the null check above stays accurate.
            _wiggleSequence = TweenFactory.CityMapSequence().SetRecyclable(true).Insert(0f, droneTransform.DORotate(new Vector3(0f, 0f, -5f), 0.05f).SetEase(Ease.OutQuad)).Insert(0.05f, droneTransform.DORotate(new Vector3(0f, 0f, 2.5f), 0.05f).SetEase(Ease.InOutQuad)).Insert(0.1f, droneTransform.DORotate(Vector3.zero, 0.05f).SetEase(Ease.InOutQuad)).OnKill(delegate()
            {
                _wiggleSequence = null;
            });
        }
    }
}
