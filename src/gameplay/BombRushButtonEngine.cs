/*
 * Drives the bomb-rush button graphic: it slides a container in and out, plays a punch animation
 * on show, and on activation runs a press animation with spinning rays, shaking lights and timed
 * steam bursts. Awake parks the container below view, builds the reusable show sequence and binds
 * the activation signal to the UI button, so Show and Hide only work after Awake has run. Update
 * reads the rays' rotation each frame to fade the lit-light sprites. Target markers come from a
 * pool, are tracked per bubble in a dictionary, and return to the pool once their hide animation
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Linq;
using DG.Tweening.Plugins;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class BombRushButtonEngine : BaseEngine, IBombRushButtonEngine
    {
        public Transform container;
        public Transform buttonBox;
        public Transform button;
        public Transform box;
        public Transform ring;
        public Transform leftLight;
        public Transform rightLight;
        public Transform leftRays;
        public Transform rightRays;
        public SpriteRenderer leftLightOn;
        public SpriteRenderer rightLightOn;
        public Transform steamContainer;
        public ParticleSystem steamParticleSystem;
        public ParticleSystem fogParticleSystem;

        public CannonCharacter cannonCharacter;
        public CompanionCharacter companionCharacter;
        public BombRushButtonArrowsBehaviour arrowsBehaviour;
        public Button inputButton;

        /// <summary>
        /// Created in the constructor so it already exists when Awake binds it to inputButton.
        /// </summary>
        public ButtonSignal RequestActivationSignal { get; private set; }

        private Sequence _showSequence;
        private Color _leftLightColor = Color.white;
        private Color _rightLightColor = Color.white;

        public BombRushButtonEngine()
        {
            RequestActivationSignal = new ButtonSignal();
        }

        void Awake()
        {
            // A zero-duration move snaps the container to -10 at once, the same hidden position
            // Hide slides it to.
            TweenFactory.GameplaySequence().Append(container.DOLocalMoveY(-10.0f, 0.0f));
            leftRays.gameObject.SetActive(false);
            rightRays.gameObject.SetActive(false);
            CreateShowAnimation();
            RequestActivationSignal.BindToButton(inputButton);
        }

        public void Show()
        {
            arrowsBehaviour.StartAnimation();
            // Complete first jumps any interrupted run to its end, so Restart begins from a
            // settled pose rather than mid-punch.
            _showSequence.Complete();
            _showSequence.Restart();
            // Kills any running Show or Hide move so two tweens don't fight over the container's
            // Y.
            container.DOKill();
            TweenFactory.GameplaySequence().Append(container.DOLocalMoveY(0.0f, 0.3f));
        }

        public void Hide()
        {
            // Each hide coroutine keeps its own marker reference, so clearing the dictionary right
            // after is safe.
            foreach (var entry in _targetDictionary)
            {
                StartCoroutine(HideTargetRoutine(entry.Value));
            }
            _targetDictionary.Clear();
            arrowsBehaviour.StopAnimation();
            container.DOKill();
            TweenFactory.GameplaySequence().Append(container.DOLocalMoveY(-10.0f, 0.3f));
        }

        private void CreateShowAnimation()
        {
            // SetAutoKill(false) keeps the sequence alive after it finishes so Show can restart
            // it; it stays paused until then.
            _showSequence = TweenFactory.GameplaySequence()
                .Insert(0.2f, box.DOPunchRotation(new Vector3(0, 0, 3), 0.3f))
                .Insert(0.2f, button.DOPunchPosition(new Vector3(0, 0.1f, 0), 0.3f))
                .Insert(0.2f, ring.DOPunchPosition(new Vector3(0, -0.1f, 0), 0.3f))
                .Insert(0.2f, leftLight.DOPunchRotation(new Vector3(0, 0, 20), 0.5f))
                    .Insert(0.2f, rightLight.DOPunchRotation(new Vector3(0, 0, 10), 0.4f))
                .SetAutoKill(false).Pause();
        }

        /// <summary>
        /// Steam runs on its own coroutine; callers yielding on the returned one wait for the main
        /// sequence, which lasts 2.2 s (shake starts at 0.2 s and runs 2.0 s), longer than the
        /// one-second steam.
        /// </summary>
        public Coroutine PlayActivationAnimation()
        {
            arrowsBehaviour.StopAnimation();
            StartCoroutine(SteamAnimationRoutine());
            return StartCoroutine(ActivationAnimationRoutine());
        }

        private IEnumerator ActivationAnimationRoutine()
        {
            // Both characters duck for the whole sequence and stand up only after it completes.
            cannonCharacter.IsDucking = true;
            companionCharacter.IsDucking = true;

            leftRays.gameObject.SetActive(true);
            rightRays.gameObject.SetActive(true);

            // The button move is relative, dropping 0.3 from wherever it sits; the rays spin 1000
            // degrees on X in one linear second.
            yield return TweenFactory.GameplaySequence()
                .Insert(0, button.DOLocalMoveY(-0.3f, 0.5f).SetRelative(true))
                .Insert(0, leftRays.DOLocalRotate(new Vector3(1000, 0, 0), 1.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
                .Insert(0, rightRays.DOLocalRotate(new Vector3(1000, 0, 0), 1.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
                .Insert(0.2f, buttonBox.DOShakeRotation(2.0f, new Vector3(0, 0, 2), 10, 90, true))
                .Insert(0.3f, leftLight.DOPunchPosition(new Vector3(-0.5f, 0), 1.0f, 5))
                .Insert(0.3f, rightLight.DOPunchPosition(new Vector3(0.5f, 0), 1.0f, 5))
                .Insert(0.4f, leftLight.DOPunchRotation(new Vector3(0, 0, 15), 1.0f))
                .Insert(0.4f, rightLight.DOPunchRotation(new Vector3(0, 0, 15), 1.0f))
                .Insert(0.6f, container.DOLocalMoveY(-5.0f, 0.5f).SetEase(Ease.InSine))
                .WaitForCompletion();

            // With the rays inactive, Update drops both light alphas to zero.
            leftRays.gameObject.SetActive(false);
            rightRays.gameObject.SetActive(false);

            cannonCharacter.IsDucking = false;
            companionCharacter.IsDucking = false;
        }

        IEnumerator SteamAnimationRoutine()
        {
            fogParticleSystem.Play();

            // A one-second budget shared between bursts and pauses.
            float durationLeft = 1.0f;

            while(durationLeft > 0.0f)
            {
                steamContainer.rotation= Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-120.0f, 120.0f));
                steamContainer.localScale = Vector3.one * UnityEngine.Random.Range(1.5f, 0.5f);
                
                // Clamping keeps the total within budget: with 0.05 left and a random 0.15, the
                // burst lasts 0.05, durationLeft hits 0, the idle wait becomes 0 and the loop
                // ends.
                float burstTime = Mathf.Min(durationLeft, UnityEngine.Random.Range(0.1f, 0.2f));
                steamParticleSystem.Play(true);
                yield return new WaitForSeconds(burstTime);

                steamParticleSystem.Stop(true);
                durationLeft-=burstTime;

                float idleTime = Mathf.Min(durationLeft, UnityEngine.Random.Range(0.0f, 0.1f));
                yield return new WaitForSeconds(idleTime);
                durationLeft-=idleTime;
            }

            fogParticleSystem.Stop();
        }

        private void Update()
        {
            // Alpha is 1 - |90 - (x % 180)| / 90: x of 90 gives 1, 45 gives 0.5, 0 or 180 gives 0,
            // so the light pulses as the rays turn; inactive rays give 0.
            _leftLightColor.a = leftRays.gameObject.activeInHierarchy ? 1.0f - Mathf.Abs(90.0f - (leftRays.transform.rotation.eulerAngles.x % 180)) / 90.0f : 0.0f;
            _rightLightColor.a = rightRays.gameObject.activeInHierarchy ? 1.0f - Mathf.Abs(90.0f - (rightRays.transform.rotation.eulerAngles.x % 180)) / 90.0f : 0.0f;
            leftLightOn.color = _leftLightColor;
            rightLightOn.color = _rightLightColor;
        }

        #region TargetGraphics
        public BombRushTargetPool targetPool;

        /// <summary>
        /// One marker per bubble; the key is the bubble's data.
        /// </summary>
        private readonly Dictionary<BubbleData, BombRushTargetBehaviour> _targetDictionary = new Dictionary<BubbleData, BombRushTargetBehaviour>();

        /// <summary>
        /// Reconciles markers with the list: new candidates get a marker, markers for bubbles no
        /// longer listed are hidden and dropped, and the rest stay untouched. Duplicates in the
        /// list spawn only one marker because of the ContainsKey check.
        /// </summary>
        public void HighlightSpawnCandidates(List<BubbleData> spawnCandidateList)
        {
            foreach (var spawnCandidate in spawnCandidateList)
            {
                if (!_targetDictionary.ContainsKey(spawnCandidate))
                {
                    var bombRushTargetBehaviour = targetPool.Spawn(transform);
                    _targetDictionary[spawnCandidate] = bombRushTargetBehaviour;
                    bombRushTargetBehaviour.SetupWithBubbleTransformAndShow(GetBehaviourFromData<BubbleBehaviour>(spawnCandidate).transform);
                }
            }
            // Keys are collected first because removing from the dictionary while enumerating it
            // would throw.
            var removalDictionary = new List<BubbleData>();
            foreach (var entry in _targetDictionary)
            {
                if (!spawnCandidateList.Contains(entry.Key))
                {
                    StartCoroutine(HideTargetRoutine(entry.Value));
                    removalDictionary.Add(entry.Key);
                }
            }
            foreach (var key in removalDictionary)
            {
                _targetDictionary.Remove(key);
            }
        }

        /// <summary>
        /// Despawning waits for the hide animation so the pool never hands out a marker that is
        /// still animating.
        /// </summary>
        private IEnumerator HideTargetRoutine(BombRushTargetBehaviour bombRushTargetBehaviour)
        {
            yield return bombRushTargetBehaviour.PlayHideAnimation();
            targetPool.Despawn(bombRushTargetBehaviour);
        }
        #endregion
    }
}
