/*
 * Drives one spiked bouncer's look, collider and collisions. It switches between a bouncer state
 * and a spiked state whose collider radius is 1.6 times the default. A bounce starts a short
 * delayed switch to spiked, and repeated calls to TryReturningToBouncerState switch it back after
 * a cooldown. Collisions are sorted by the current state and forwarded as signals carrying data
 * objects, and the listeners decide what happens.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class SpikedBouncerBehaviour : DataBehaviour<SpikedBouncerData> {
        public readonly Signal<SpikedBouncerData> spikedBouncerBouncedCollisionSignal = new Signal<SpikedBouncerData>();
        public readonly Signal<GridNodeData, SpikedBouncerData> spikedBouncerSpikedCollisionSignal = new Signal<GridNodeData, SpikedBouncerData>();
        public readonly Signal<LiftingBalloonData> spikedBouncerBalloonCollisionSignal = new Signal<LiftingBalloonData>();
        public CircleCollider2D circleCollider;

        /// <summary>
        /// Relative scale step added to the spike visual when it turns spiked and subtracted when
        /// it turns back; from a scale of 1 this reaches 1.6.
        /// </summary>
        public const float COLLISION_SCALE_CHANGE = 0.6f;
        /// <summary>
        /// The cooldown counter must exceed this value before a spiked bouncer may turn back.
        /// </summary>
        public const int COOLDOWN_SHOT_AMOUNT = 1;

        public Sprite spikedSprite;
        public Sprite bouncerSprite;

        public SpriteRenderer spriteRenderer;

        public SpriteRenderer visualSpikedRenderer;

        /// <summary>
        /// Captured in Awake from the prefab's collider before any state change, because every
        /// state radius is derived from it; Awake must run before SetupState.
        /// </summary>
        private float _defaultColliderRadius;
        /// <summary>
        /// True only during the 0.1 second delay before the switch to spiked, so bounce hits in
        /// that window are ignored.
        /// </summary>
        private bool _changingToSpike;

        /// <summary>
        /// Cooldown counter for returning to bouncer state; it is reset to 0 after each return.
        /// </summary>
        private int _amountReturningBouncerStateWasCalled;

        private void Awake() {
            _defaultColliderRadius = circleCollider.radius;
        }

        /// <summary>
        /// Scales the whole object to 0.8, 1 or 1.2; any other enum value leaves the scale as it
        /// is.
        /// </summary>
        public void SetupSize(SpikedBouncerSize size) {
            switch(size) {
                case SpikedBouncerSize.Small:
                    transform.localScale = Vector3.one * 0.8f;
                    break;
                case SpikedBouncerSize.Medium:
                    transform.localScale = Vector3.one;
                    break;
                case SpikedBouncerSize.Large:
                    transform.localScale = Vector3.one * 1.2f;
                    break;
            }
        }

        /// <summary>
        /// Applies a state at once with no animation, writing it into data and snapping the
        /// collider radius.
        /// </summary>
        public void SetupState(SpikedBouncerState state) {
            data.state = state;
            circleCollider.radius = GetRadiusInState(state);
            switch(state) {
                case SpikedBouncerState.Spiked:
                    // Preloading the counter lets a bouncer placed spiked from config return after
                    // one attempt (1 → 2 > 1). One that became spiked through a bounce starts from
                    // 0 and needs two attempts.
                    _amountReturningBouncerStateWasCalled = COOLDOWN_SHOT_AMOUNT;
                    // The factor 1.6 matches the spiked collider factor and the size the animated
                    // switch reaches.
                    visualSpikedRenderer.transform.localScale = Vector3.one * 1.6f;
                    SetToSpikedState();
                    break;
                case SpikedBouncerState.Bouncer:
                    spriteRenderer.sprite = bouncerSprite;
                    visualSpikedRenderer.transform.localScale = Vector3.one;
                    visualSpikedRenderer.gameObject.SetActive(false);
                    tag = Tags.SPIKED_BOUNCER_BOUNCER;
                    break;
            }
        }

        /// <summary>
        /// Shared by SetupState and the animated switch; it leaves the collider radius and the
        /// visual's scale to each caller.
        /// </summary>
        void SetToSpikedState() {
            data.state = SpikedBouncerState.Spiked;
            spriteRenderer.sprite = spikedSprite;
            tag = Tags.SPIKED_BOUNCER_SPIKED;
            visualSpikedRenderer.gameObject.SetActive(true);
        }

        /// <summary>
        /// The collider is disabled first so the dying bouncer raises no more collision signals
        /// while it animates. The returned coroutine lets the engine wait for the end of the
        /// animation.
        /// </summary>
        public Coroutine StartRemoveAnimation() {
            circleCollider.enabled = false;
            spriteRenderer.sprite = spikedSprite;
            return StartCoroutine(RemoveAnimation());
        }

        public Coroutine StartChangeToSpikeAnimation() {
            return StartCoroutine(ChangeToSpikeAnimation());
        }

        public void TryReturningToBouncerState() {
            _amountReturningBouncerStateWasCalled++;

            bool returnToBouncerStatePossible = _amountReturningBouncerStateWasCalled > COOLDOWN_SHOT_AMOUNT;

            if(returnToBouncerStatePossible) {
                StartCoroutine(ChangeToBounceAnimation());
                _amountReturningBouncerStateWasCalled = 0;
            }
        }

        private IEnumerator RemoveAnimation() {
            // Fades the sprite to black over 0.5 seconds while rotating it, and yields until the
            // whole sequence completes.
            yield return DOTween.Sequence().SetId("Gameplay").SetAutoKill()
                                           .Insert(0.0f, spriteRenderer.DOColor(Color.black, 0.5f))
                                           .Insert(0.0f, spriteRenderer.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, -180.0f), 0.25f).SetEase(Ease.Linear))
                                           .Insert(0.0f, spriteRenderer.transform.DOLocalRotate(new Vector3(0.0f, 0.0f, -360.0f), 0.25f).SetEase(Ease.Linear))
                                           .WaitForCompletion();
        }

        private IEnumerator ChangeToSpikeAnimation() {
            // The flag is raised before the delay so repeated contacts during the delay do not
            // dispatch further bounce signals.
            _changingToSpike = true;
            yield return new WaitForSeconds(0.1f);

            _changingToSpike = false;

            // The state becomes spiked before the grow tween, so collisions during the 0.2 second
            // tween already take the spiked path.
            SetToSpikedState();

            // Tweens the collider radius from the bouncer radius to the spiked radius while the
            // visual grows by COLLISION_SCALE_CHANGE; both take 0.2 seconds.
            yield return DOTween.Sequence().SetId("Gameplay").SetAutoKill()
                                           .Insert(0.0f, DOTween.To(x => { circleCollider.radius = x; },
                                                                    GetRadiusInState(SpikedBouncerState.Bouncer),
                                                                    GetRadiusInState(SpikedBouncerState.Spiked), 0.2f).SetEase(Ease.Linear))
                                           .Insert(0.0f, visualSpikedRenderer.transform.DOScale(COLLISION_SCALE_CHANGE, 0.2f).SetRelative().SetEase(Ease.Linear))
                                           .WaitForCompletion();
        }

        private IEnumerator ChangeToBounceAnimation() {
            // Reverse of the spike tween. The state stays spiked until the tween ends; then
            // SetupState snaps the visual to scale 1 and hides it.
            yield return DOTween.Sequence().SetId("Gameplay").SetAutoKill()
                                           .Insert(0.0f, DOTween.To(x => { circleCollider.radius = x; },
                                                                    GetRadiusInState(SpikedBouncerState.Spiked),
                                                                    GetRadiusInState(SpikedBouncerState.Bouncer), 0.2f).SetEase(Ease.Linear))
                                           .Insert(0.0f, visualSpikedRenderer.transform.DOScale(-COLLISION_SCALE_CHANGE, 0.2f).SetRelative().SetEase(Ease.Linear))
                                           .WaitForCompletion();

            SetupState(SpikedBouncerState.Bouncer);
        }

        private void OnCollisionEnter2D(Collision2D collision) {
            // Contacts involving an inactive object on either side are dropped.
            if(!collision.gameObject.activeInHierarchy || !gameObject.activeInHierarchy) return;

            // Contacts arriving while no data is attached are dropped.
            if(data == null) { return; }

            switch(data.state) {
                case SpikedBouncerState.Spiked:
                    SpikedCollision(collision);
                    break;
                case SpikedBouncerState.Bouncer:
                    BouncerCollision(collision);
                    break;
                default:
                    SBDebug.LogError("Unsupported SpikeBouncerState", data.state.ToString());
                    break;
            }
        }

        private void SpikedCollision(Collision2D collision) {
            // Grid-connectable objects raise the spiked signal only when their grid node behaviour
            // holds data. Lifting balloons raise the balloon signal, and all other objects are
            // ignored.
            if(TagsHelper.IsConnectableToGrid(collision.gameObject)) {
                GridNodeBehaviour gridNodeBehaviour = collision.gameObject.GetComponent<GridNodeBehaviour>();
                if(gridNodeBehaviour.data != null) {
                    spikedBouncerSpikedCollisionSignal.Dispatch(gridNodeBehaviour.data, data);
                }
            } else if(collision.gameObject.CompareTag(Tags.LIFTING_BALLOON)) {
                LiftingBalloonBehaviour liftingBalloonBehaviour = collision.gameObject.GetComponent<LiftingBalloonBehaviour>();
                spikedBouncerBalloonCollisionSignal.Dispatch(liftingBalloonBehaviour.data);
            }
        }

        private void BouncerCollision(Collision2D collision) {
            // During the spike delay, further contacts are ignored, so a quick series of hits
            // raises only one bounce signal.
            if(_changingToSpike || !gameObject.activeInHierarchy) return;

            GameObject collisionGameObject = collision.gameObject;

            if(!collisionGameObject.activeInHierarchy) return;

            spikedBouncerBouncedCollisionSignal.Dispatch(data);
        }

        /// <summary>
        /// The spiked radius is 1.6 times the captured default; every other state uses the default.
        /// Example: a default of 0.5 gives 0.8 when spiked.
        /// </summary>
        private float GetRadiusInState(SpikedBouncerState state) {
            switch(state) {
                case SpikedBouncerState.Spiked:
                    return _defaultColliderRadius * 1.6f;
                case SpikedBouncerState.Bouncer:
                default:
                    return _defaultColliderRadius;
            }
        }

        /// <summary>
        /// Radius for the current data state; the engine uses it for its on-screen test.
        /// </summary>
        public float GetRadiusInState() {
            return GetRadiusInState(data.state);
        }
    }
}
