/*
 * Drives the on-screen cannon: it keeps the loaded and queued bubble visuals in step with the
 * bubble model, turns cannon input into aiming, shooting and swap requests, and animates the
 * cannon, its characters and the shots counter. Input goes from HandleDragInput, HandleTapInput or
 * HandleUpdate through CannonInputHelper into HandleInputResult, which rotates the body, draws the
 * predicted trajectory, records statistics and dispatches RequestShootBubble, RequestSwapBubbles
 * or ShotAimSignal. The model side then calls Load, RemoveCurrentBubble, Swap and
 * ChangeBubbleColor, which throw when their arguments disagree with the bubbles held here. Input
 * is ignored while _isLocked or _isAnimating is set, and the engine starts locked.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;
using fenlevio.application;
using Alsanor.Signals;


namespace fenlevio.gameplay
{
    public class CannonEngine : BaseEngine, ICannonEngine
    {

        public Transform cannonBody;
        
        public Transform queuedBubbleAnchor;
        public Transform loadedBubbleAnchor;
        public Transform aimingLineAnchor;
        public Transform inputAnchor;
        public Transform cannonContainer;

        public AimingLineBehaviour aimingLine;
        public BubblesSwapArea bubblesSwapArea;
  
        public BubbleBehaviour bubblePrefabForGettingRadius;
        public Camera gameCamera;
        public TextMeshPro shotsLeftText;
        public ParticleSystem changeColorParticleSystem;

        public CannonBubblesPool cannonBubblesPool;

        public CannonCharacter cannonCharacter;
        public Transform improvedCannonCharacterPivot;
        public CompanionCharacter companionCharacter;
        
        public Transform cannonBase;

        /// <summary>
        /// Payload of RequestShootBubble; predictedBouncesCount is the bounce count of the last
        /// trajectory drawn, and isFireworkBubble is set only by ShootFireworkBubble.
        /// </summary>
        public struct ShootBubbleVO
        {
            public Vector3 startPosition;
            public float angle;
            public int predictedBouncesCount;
            public bool isFireworkBubble;
        }

        /// <summary>
        /// Visual of the bubble in the barrel; null between RemoveCurrentBubble and the next Load.
        /// </summary>
        private CannonBubbleBehaviour _currentBubbleBehaviour;
        private CannonBubbleBehaviour _nextBubbleBehaviour;
    
        private CannonInputHelper _cannonInputHelper;
        private BubbleAimingLineBuilder _aimingLineBuilder;

        private bool _isAnimating;
        private bool _isLocked;
        private bool _isAiming;
        private bool _isPauseAiming;
        /// <summary>
        /// Screen position of the latest drag, re-fed by HandleUpdate each frame while aiming.
        /// </summary>
        private Vector2 _lastDragPosition;
        /// <summary>
        /// Kept between shots so a shot that draws no line, such as a firework, still reports the
        /// bounces of the last drawn trajectory.
        /// </summary>
        private int _lastPredictedBouncesCount;
        private int _currentDisplayedShotsAmount;
        
        /// <summary>
        /// Set while DelayedRotateBack waits, so that RotateBack calls made during that wait do
        /// nothing and the coroutine does the single rotate back itself.
        /// </summary>
        private bool _isDelayedRotateBackRunning;
        
        private readonly CannonInputStatistics _statistics = new CannonInputStatistics();
        private readonly FlickRejector _flickRejector = new FlickRejector();

        const float LOADING_TIME = 0.3f;
        const float AIMING_LINE_MAX_LENGTH = 18f;
        const int AIMING_LINE_MAX_BOUNCES = 2;

        /// <summary>
        /// Starts locked, so every input result is dropped until UpdateLock(false) is called.
        /// </summary>
        public CannonEngine()
        {
            _isLocked = true;

            RequestShootBubble = new Signal<ShootBubbleVO>();
            RequestSwapBubbles = new Signal();
            ShotAimSignal = new Signal<bool>();
        }

        /// <summary>
        /// Multiplies the x scale of the stand and of the shots text by -1, so each call flips them
        /// and two calls restore the original facing.
        /// </summary>
        public void MirrorCannonStand()
        {
            var scale = cannonBase.transform.localScale;
            scale.Scale(new Vector3(-1, 1, 1));
            cannonBase.transform.localScale = scale;
            
            var textScale = shotsLeftText.transform.localScale;
            textScale.Scale(new Vector3(-1, 1, 1));
            shotsLeftText.transform.localScale = textScale;
        }
        
        
        public void SetupCannonCharacter(SpineCharacterWrapper character)
        {
            character.transform.SetParent(improvedCannonCharacterPivot, false);
            character.gameObject.SetActive(true);
            cannonCharacter.Setup(character);
        }


        protected void Awake()
        {
            _cannonInputHelper = new CannonInputHelper(inputAnchor, gameCamera, bubblesSwapArea);
            // The trajectory is built with the collision and pre-collision radii of the prefab
            // bubble, so the predicted path matches the size of a real bubble.
            _aimingLineBuilder = new BubbleAimingLineBuilder(bubblePrefabForGettingRadius.GetCollisionRadius(), bubblePrefabForGettingRadius.GetPreCollisionRadius());
        }

        /// <summary>
        /// Calls to this method are compiled only when the SPIRIT_BUBBLES_CI symbol is defined; it
        /// moves both characters 100 units down rather than disabling them.
        /// </summary>
        [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
        private void CI_HideCharactersIfOptionIsSet()
        {
            if (DebugOptions.Instance.hideCharacters)
            {
                cannonCharacter.transform.position += Vector3.down * 100f;
                companionCharacter.transform.position += Vector3.down * 100f;
            }
        }

        /// <summary>
        /// Runs up to three steps in order. First, if the barrel is empty and the queued visual
        /// already holds the data that becomes current, that visual is promoted by reparenting and
        /// tweening it to the barrel instead of spawning a new one. Second, if the barrel is still
        /// empty, a fresh visual is spawned there, which is the path of the first load. Third, an
        /// empty queue slot gets a new visual that rises from 5 units below its anchor.
        /// </summary>
        public void Load(CannonBubbleData currentBubble, CannonBubbleData nextBubble)
        {
            if (_currentBubbleBehaviour == null && currentBubble != null
                && _nextBubbleBehaviour != null && _nextBubbleBehaviour.data == currentBubble)
            {
               _nextBubbleBehaviour.transform.SetParent(loadedBubbleAnchor, true);
                _nextBubbleBehaviour.appearance.SetSortingOrderForLoaded();
                // Completes any running tween on the promoted bubble first, so its local move
                // starts from a settled position.
                _nextBubbleBehaviour.transform.DOKill(true);
                TweenFactory.GameplaySequence().
                    Append(_nextBubbleBehaviour.transform.DOLocalMove(Vector3.zero, LOADING_TIME).OnComplete(() => { _isAnimating = false; }));
                _currentBubbleBehaviour = _nextBubbleBehaviour;
                _nextBubbleBehaviour = null;
            }
            if (_currentBubbleBehaviour == null && currentBubble != null)
            {
               _currentBubbleBehaviour = CreateCannonBubble(currentBubble, loadedBubbleAnchor);
            }
            if (_nextBubbleBehaviour == null && nextBubble != null)
            {
                _nextBubbleBehaviour = CreateCannonBubble(nextBubble, queuedBubbleAnchor);
                TweenFactory.GameplaySequence().
                    Append(_nextBubbleBehaviour.transform.DOLocalMoveY(-5f, LOADING_TIME).From(true).SetEase(Ease.OutBack));
            }
        }
        
        /// <summary>
        /// Takes a visual from the pool under the given anchor, centres it, colours it and
        /// registers it against the data so GetBehaviourFromData can find it later.
        /// </summary>
        private CannonBubbleBehaviour CreateCannonBubble(CannonBubbleData bubbleData, Transform anchor)
        {
            var bubble = cannonBubblesPool.Spawn(anchor);
            bubble.transform.localPosition = Vector3.zero;
            bubble.SetColor(bubbleData.color);
            AttachBehaviourToData(bubbleData, bubble);
            return bubble;
        }


        /// <summary>
        /// Throws if the model removes a bubble other than the one in the barrel; afterwards the
        /// barrel is empty, so the next Load promotes the queued visual.
        /// </summary>
        public void RemoveCurrentBubble(CannonBubbleData bubble)
        {
            if (_currentBubbleBehaviour.data != bubble)
            {
                throw new UnityException("Engine current bubble doesn't match the model");
            }
            var currentBubbleBehaviour = GetBehaviourFromData<CannonBubbleBehaviour>(bubble);
            cannonBubblesPool.Despawn(currentBubbleBehaviour);
            _currentBubbleBehaviour = null;
        }

        /// <summary>
        /// Expects the model to have swapped already, so the model's current must be this engine's
        /// next and the other way round, otherwise it throws. Input stays blocked through
        /// _isAnimating until the loaded bubble's tween completes.
        /// </summary>
        public void Swap(CannonBubbleData currentBubble, CannonBubbleData nextBubble)
        {
            if (currentBubble != _nextBubbleBehaviour.data || nextBubble != _currentBubbleBehaviour.data)
            {
                throw new UnityException("Engine current & next bubbles don't match the model");
            }

            _currentBubbleBehaviour.transform.parent = queuedBubbleAnchor;
            _nextBubbleBehaviour.transform.parent = loadedBubbleAnchor;
            _nextBubbleBehaviour.appearance.SetSortingOrderForLoaded();
            _isAnimating = true;
            TweenFactory.GameplaySequence().
                Join(_currentBubbleBehaviour.transform.DOLocalMove(Vector3.zero, LOADING_TIME)).
                Join(_nextBubbleBehaviour.transform.DOLocalMove(Vector3.zero, LOADING_TIME).OnComplete(() =>
            {
                _isAnimating = false;
            }));
            // The references are exchanged after the tweens are set up, so _currentBubbleBehaviour
            // again names the bubble now in the barrel.
            var currentPoint = _nextBubbleBehaviour;
            _nextBubbleBehaviour = _currentBubbleBehaviour;
            _currentBubbleBehaviour = currentPoint;
        }

        public void ChangeBubbleColor(CannonBubbleData bubble)
        {
            var behavior = GetBehaviourFromData<CannonBubbleBehaviour>(bubble);
            // Only the two visuals held by the cannon can be recoloured; any other visual throws.
            if (behavior != _currentBubbleBehaviour && behavior != _nextBubbleBehaviour)
            {
                throw new UnityException("Trying to change color of unknown cannon bubble");
            }

            // The splash particles and sound play only when the queued bubble is recoloured; the
            // loaded bubble changes colour silently.
            if (behavior == _nextBubbleBehaviour)
            {
                ParticleSystem.MainModule main = changeColorParticleSystem.main;
                main.startColor = bubble.color.ToColor();
                this.changeColorParticleSystem.Play();
                
                AudioEngine.Instance.PlaySFX(
                        Sounds.Gameplay.COLOR_SPLASH_RECOLORING,
                        false,
                        0,
                        Random.Range(0.95f, 1.05f),
                        0.9f);
            }
            
            behavior.SetColor(bubble.color);
        }

        /// <summary>
        /// The cannon rotates back only on an unlocked-to-locked change; unlocking or locking again
        /// does nothing more.
        /// </summary>
        public void UpdateLock(bool isLocked)
        {
            var isPreviouslyLocked = _isLocked;
            this._isLocked = isLocked;
            if (_isLocked && !isPreviouslyLocked)
            {
                this.RotateBack();
            }
        }

        public void HandleDragInput(Vector2 position, GameplayInputEngine.DragInputState state)
        {
            var result = _cannonInputHelper.HandleDrag(position, state);
            HandleInputResult(result);
            _lastDragPosition = position;
        }

        public void HandleTapInput(Vector2 position)
        {
            var result = _cannonInputHelper.HandleTap(position);
            HandleInputResult(result);
        }

        /// <summary>
        /// Each frame of an active aim re-sends the last drag position as InProgress, so the aim
        /// and its statistics keep updating while the finger is held still.
        /// </summary>
        public void HandleUpdate(float dt)
        {
            if (_isAiming)
            {
                HandleDragInput(this._lastDragPosition, GameplayInputEngine.DragInputState.InProgress);
            }
        }

        public ICannonInputStatisticsReadonly GetCannonStatistics()
        {
            return _statistics;
        }

        
        public void ShootFireworkBubble(float angle)
        {
            Shoot(angle, false, true);
        }


        /// <summary>
        /// The 1.5 times pop runs only when the amount changes, and since the field starts at 0, a
        /// first call with 0 only sets the text.
        /// </summary>
        public void SetShotsLeftDisplay(int amount)
        {
            if (this._currentDisplayedShotsAmount != amount)
            {
                this._currentDisplayedShotsAmount = amount;
                // Completing the previous pop first makes localScale read the resting size;
                // without it, a change during a pop would grow the text further on each update.
                shotsLeftText.transform.DOKill(true);
                var scale = shotsLeftText.transform.localScale;
                shotsLeftText.transform.localScale = scale * 1.5f;
                TweenFactory.UISequence().
                    Append(shotsLeftText.transform.DOScale(scale, LOADING_TIME));
            }
            
            shotsLeftText.text = amount.ToString();
        }

        public void PlayCharacterAnimation(CannonCharacterAnimation characterAnimation)
        {

            switch (characterAnimation)
            {
                case CannonCharacterAnimation.Idle:
                    cannonCharacter.PlayIdleAnimation();
                    break;
                
                case CannonCharacterAnimation.Cheer:
                    cannonCharacter.PlayCheerAnimation();
                    break;
                
                case CannonCharacterAnimation.Winning:
                    cannonCharacter.PlayWinAnimation();
                    break;
                
                case CannonCharacterAnimation.Losing:
                    cannonCharacter.PlayLooseAnimation();
                    break;
            }
        }


        public void SetCharacterShootingAnimation(bool isShooting)
        {
            cannonCharacter.SetShootingState(isShooting);
        }

        public void Hide()
        {
            // Killing the container's tweens first lets Show and Hide interrupt each other and
            // move from wherever the container currently is.
            cannonContainer.DOKill();
            TweenFactory.GameplaySequence().
                Append(cannonContainer.DOLocalMoveY(-10, LOADING_TIME));
        }

        public void Show()
        {
            cannonContainer.DOKill();
            TweenFactory.GameplaySequence().
                Append(cannonContainer.DOLocalMoveY(0, LOADING_TIME));
        }

        /// <summary>
        /// Does nothing at all while animating or locked, so _isAiming and _isPauseAiming keep
        /// their previous values through that time. Otherwise it runs the case for the result type,
        /// then clears the flick history for every type except Aim, and finally stores whether this
        /// result was an aim or a pause, which the next call uses to tell a new aim from a
        /// continued one.
        /// </summary>
        private void HandleInputResult(CannonInputResult result)
        {
            if (_isAnimating || _isLocked)
            {
                return;
            }
            var isAiming = result.type == CannonInputResultType.Aim;
            switch (result.type)
            {
                case CannonInputResultType.Aim:
                {
                    ShotAimSignal.Dispatch(isAiming);
                    // Completing pending tweens stops a running rotate back from fighting the
                    // angle set directly on the next line.
                    cannonBody.transform.DOComplete();
                    cannonBody.transform.rotation = Quaternion.Euler(0f, 0f, result.angle);
                    _lastPredictedBouncesCount = ShowAimingLine(result.angle, false);
                    
                    // The thresholds differ by 10 degrees depending on the current state, so
                    // ducking has hysteresis. For example, when not ducking, 65 does not trigger,
                    // but 75 does; once ducking, 65 still counts because the upper bound drops to
                    // 60, and the character stands up only at 60 or below. isReacting reads the
                    // same state before it is updated below.
                    bool isDucking = result.angle > (cannonCharacter.IsDucking ? 60 : 70) || result.angle < (cannonCharacter.IsDucking ? -35 : -45);
                    bool isReacting = result.angle > (cannonCharacter.IsDucking ? 35 : 45) || result.angle < (cannonCharacter.IsDucking ? -60 : -70);

                    cannonCharacter.IsDucking = isDucking;
                    companionCharacter.IsDucking = isReacting;
                    _flickRejector.Record(result.angle, Time.time);
                    // An aim counts as a new one when the previous result was not an aim or was a
                    // pause, and as a continuation otherwise.
                    if (!_isAiming || _isPauseAiming)
                    {
                        _statistics.HandleStartAiming(result.distance);
                    }
                    else
                    {
                        _statistics.HandleContinueAiming(result.distance);
                    }
                }break;

                case CannonInputResultType.PauseAiming:
                {
                    aimingLine.Hide();
                    if (_isAiming)
                    {
                        _statistics.HandleStopAiming(result.distance, false);
                    }
                }break;

                case CannonInputResultType.StopAiming:
                {
                    this.RotateBack();
                    aimingLine.Hide();
                    if (_isAiming)
                    {
                        _statistics.HandleStopAiming(result.distance, false);
                    }
                }break;

                // A tap aims and fires at once, so one call records a start and a stop for the
                // same distance.
                case CannonInputResultType.AimAndShoot:
                {
                    ShotAimSignal.Dispatch(isAiming);
                    Shoot(result.angle, true, false);
                    _statistics.IncrementTaps();
                    _statistics.HandleStartAiming(result.distance);
                    _statistics.HandleStopAiming(result.distance, true);
                }break;

                case CannonInputResultType.Shoot:
                {
                    // The release angle is recorded first, and the angle returned by the flick
                    // rejector is fired instead of the raw release angle.
                    _flickRejector.Record(result.angle, Time.time);
                    var angle = _flickRejector.GetNoFlickAngle();
                    Shoot(angle, true, false);
                    _statistics.IncrementDrags();
                    _statistics.HandleStopAiming(result.distance, true);
                }break;

                case CannonInputResultType.SwapBubbles:
                {
                    RequestSwapBubbles.Dispatch();
                }break;
            }

            if (result.type != CannonInputResultType.Aim)
            {
                _flickRejector.Reset();
            }

            this._isAiming = result.type == CannonInputResultType.Aim;
            this._isPauseAiming = result.type == CannonInputResultType.PauseAiming;
        }

        /// <summary>
        /// Skipped while DelayedRotateBack is waiting; that coroutine calls this method itself when
        /// its wait ends.
        /// </summary>
        private void RotateBack()
        {
            if (_isDelayedRotateBackRunning)
            {
                return;
            }
            cannonCharacter.IsDucking = false;
            companionCharacter.IsDucking = false;
            cannonBody.transform.DOKill();
            TweenFactory.GameplaySequence().
                Append(cannonBody.transform.DORotate(new Vector3(0, 0, 0), LOADING_TIME));
        }
        
        private int ShowAimingLine(float angle, bool isHidingAfterShow)
        {
            this._aimingLineBuilder.BubbleColor = this._currentBubbleBehaviour.data.color;
            var trajectory = this._aimingLineBuilder.GetTrajectory(aimingLineAnchor.position, angle);
            // The trajectory's point count minus two is taken as the bounce count, so a trajectory
            // of 4 points reports 2.
            var bouncesCount = trajectory.CountPoints() - 2;
            if (isHidingAfterShow)
            {
                aimingLine.ShowAndHide(trajectory, _currentBubbleBehaviour.data.color.ToColor());
            }
            else
            {
                aimingLine.Show(trajectory, _currentBubbleBehaviour.data.color.ToColor());
            }
            return bouncesCount;
        }


        /// <summary>
        /// Sets the barrel to the exact shot angle, draws a brief line or hides the line, and
        /// dispatches the shot from the barrel's world position. The dispatch happens in the same
        /// call, before the delayed rotate back runs.
        /// </summary>
        private void Shoot(float angle, bool isShowingAimingLine, bool isFireworkBubble)
        {
            cannonBody.transform.DOComplete();
            cannonBody.transform.rotation = Quaternion.Euler(0f, 0f, angle);
            StartCoroutine(DelayedRotateBack(angle));
            if (isShowingAimingLine)
            {
                _lastPredictedBouncesCount = ShowAimingLine(angle, true);
            }
            else
            {
                aimingLine.Hide();
            }
            RequestShootBubble.Dispatch(new ShootBubbleVO()
            {
                startPosition = cannonBody.transform.position,
                angle = angle,
                predictedBouncesCount = _lastPredictedBouncesCount,
                isFireworkBubble = isFireworkBubble
            });
        }

        /// <summary>
        /// Holds the barrel at the shot angle for 0.1 seconds, clearing the flag before calling
        /// RotateBack so that call is not skipped.
        /// </summary>
        private IEnumerator DelayedRotateBack(float angle)
        {
            _isDelayedRotateBackRunning = true;
            cannonBody.transform.DOKill();
            cannonBody.transform.rotation = Quaternion.Euler(0, 0, angle);
            yield return new WaitForSeconds(0.1f);
            _isDelayedRotateBackRunning = false;
            RotateBack();
        }

        public BubblesSwapArea.Data GetSwapAreaData()
        {
            return bubblesSwapArea.GetSwapAreaData();
        }
        
        public Signal<ShootBubbleVO> RequestShootBubble  { get; private set; }
        public Signal RequestSwapBubbles { get; private set; }
        public Signal<bool> ShotAimSignal { get; private set; }
    }
}
