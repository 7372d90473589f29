/*
 * Drives a draggable prize wheel with a ticking snapper. Each frame, Update turns pointer drags
 * into an angular velocity and decays it with friction when the wheel is released. A fast enough
 * flick, or StartSpin, marks the wheel as running and dispatches requestSpinSignal. The wheel then
 * holds still until SpinToResult is called, which tweens it onto the chosen slice. On every frame,
 * including during tweens, the wheel's angle change is fed to WheelSnapperHelper, and the
 * snapper's tilt pushes back on free-spinning velocity.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class SpinningWheelBehaviour : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
    {
        /// <summary>
        /// Snapper simulation; it receives the wheel's per-frame angle change and returns a tilt
        /// that is used as a restoring force.
        /// </summary>
        private WheelSnapperHelper _snapper;
        public Transform wheelTransform;
        public Transform snapperTransform;
        public CanvasScaler canvasScaler;
        public AnimationCurve easeOutAnimationCurve;
        public List<SpinningWheelSegmentBehaviour> wheelEntryList;
        public Camera rootCamera;
        public ParticleSystem spinParticleSystem;

        /// <summary>
        /// True between StartWheelDrag and StopWheelDrag; it decides whether UpdateWheelPhysics
        /// reads drag input or applies deceleration.
        /// </summary>
        private bool _isAttachedToPointer = false;
        /// <summary>
        /// While true, UpdateWheelPhysics stops moving the wheel itself, so only tweens rotate it,
        /// and drag start and stop calls are ignored.
        /// </summary>
        private bool _isWheelRunning = false;
        private bool _isUnlocked;
        private bool _isDragging = false;
        private int _targetSlice = 0;
        private int _dragPointerId = 0;

        /// <summary>
        /// Degrees per second; the sign gives the direction of spin and later picks the direction
        /// of the result tween.
        /// </summary>
        private float _radialVelocity = 120f;
        private float _currentDragAngle = 0f;
        /// <summary>
        /// Sum of DeltaAngle from every OnDrag since the last Update; UpdateWheelPhysics converts
        /// it to velocity and then resets it.
        /// </summary>
        private float _lastFrameDragDelta = 0f;
        /// <summary>
        /// Smoothed drag velocity; StopWheelDrag compares it against MIN_RADIAL_VELOCITY to decide
        /// whether a release counts as a flick.
        /// </summary>
        private float _averageVelocity = 0f;

        private float _previousWheelAngle;

        private const float MIN_RADIAL_VELOCITY = 600;
        private const int NUM_SLICES = 8;
        private const float SLICE_RADIAL_SIZE = 45.0f;
        private const float HALF_SLICE_RADIAL_SIZE = 22.5f;
        private const float EASE_OUT_TIME = 7f;
        private const int EASE_OUT_ROUNDS = 4;
        /// <summary>
        /// 360 * 4 = 1440 degrees of extra rotation added to each result spin.
        /// </summary>
        private const int EASE_OUT_RADIAL_DISTANCE = 360 * EASE_OUT_ROUNDS;

        private const float SNAPPER_MAX_TILT = 49f;
        private const float SNAPPER_LENGTH = 21f;
        private const float SNAPPER_THICKNESS = 9f;

        /// <summary>
        /// Random landing jitter in degrees, added to or subtracted from the slice centre depending
        /// on spin direction.
        /// </summary>
        private const float END_POSITION_RANGE_MIN = -9.5f;
        private const float END_POSITION_RANGE_MAX = 33.5f;

        private const float SNAPPER_FORCE_STRENGTH = 6f;
        private const float RADIAL_VELOCITY_DECELERATION = 1.15f;

        public Signal<bool> requestSpinSignal = new Signal<bool>();

        private void Start()
        {
            // The current Z angle is stored so the first Update computes a zero delta instead of a
            // jump.
            float wheelAngle = wheelTransform.eulerAngles.z;
            _previousWheelAngle = wheelAngle;
            _snapper = new WheelSnapperHelper(snapperTransform, NUM_SLICES, SNAPPER_THICKNESS, SNAPPER_LENGTH,
                SNAPPER_MAX_TILT);
            // Audio is off while a full 360-degree offset seeds the snapper at the current wheel
            // angle, so this initial positioning plays no sound.
            _snapper.SetAudioEnabled(false);
            _snapper.ApplyOffset(360, wheelAngle + HALF_SLICE_RADIAL_SIZE);
            _snapper.SetAudioEnabled(true);
        }

        private void Update()
        {
            // Uses unscaled time so the wheel keeps moving when Time.timeScale is zero.
            UpdateWheelPhysics(Time.unscaledDeltaTime);
        }

        public void StartSpin()
        {
            if (_isWheelRunning)
            {
                return;
            }

            if (_isUnlocked == false)
            {
                return;
            }

            // A button-started spin always uses -600 degrees per second, so SpinToResultRoutine
            // takes its negative-velocity branch.
            var initialVelocity = -MIN_RADIAL_VELOCITY;
            var startedByStroke = false;
            RequestSpinResult(initialVelocity, startedByStroke);
        }

        public bool IsSpinning()
        {
            return _isWheelRunning;
        }

        public Coroutine PlayFlashEntryAnimation(int rewardIndex)
        {
            // Throws if rewardIndex is outside wheelEntryList.
            return wheelEntryList[rewardIndex].PlayFlashAnimation();
        }

        #region Dragging

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (_isDragging)
            {
                return;
            }

            if (_isUnlocked == false)
            {
                return;
            }

            _isDragging = true;
            // Only this pointer's later drag events are accepted, which keeps a second finger from
            // taking over the wheel.
            _dragPointerId = eventData.pointerId;
            StartWheelDrag(rootCamera.ScreenToWorldPoint(eventData.position));
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_isDragging == false)
            {
                return;
            }

            if (eventData.pointerId != _dragPointerId)
            {
                return;
            }

            if (_isUnlocked == false)
            {
                return;
            }

            UpdateWheelDrag(rootCamera.ScreenToWorldPoint(eventData.position));
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_isDragging == false)
            {
                return;
            }

            if (eventData.pointerId != _dragPointerId)
            {
                return;
            }

            EndDrag();
        }

        /// <summary>
        /// Any pointer press on the wheel while a drag is in progress ends that drag.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (_isDragging == false)
            {
                return;
            }

            EndDrag();
        }

        private void EndDrag()
        {
            _isDragging = false;
            StopWheelDrag();
        }

        private void StartWheelDrag(Vector2 position)
        {
            if (_isWheelRunning == true)
            {
                return;
            }

            _isAttachedToPointer = true;
            Vector2 pos = wheelTransform.position;
            // Pointer angle around the wheel centre in world space, in degrees between -180 and
            // 180.
            _currentDragAngle = Mathf.Atan2(position.y - pos.y, position.x - pos.x) * Mathf.Rad2Deg;
            _radialVelocity = 0f;
            _averageVelocity = 0f;
            _lastFrameDragDelta = 0f;
        }

        private void UpdateWheelDrag(Vector2 position)
        {
            if (_isWheelRunning == true)
            {
                return;
            }

            Vector2 pos = wheelTransform.position;
            float prevAngle = _currentDragAngle;
            _currentDragAngle = Mathf.Atan2(position.y - pos.y, position.x - pos.x) * Mathf.Rad2Deg;
            // DeltaAngle takes the shortest signed step, so crossing the -180/180 seam gives a
            // small delta instead of about 360.
            _lastFrameDragDelta += Mathf.DeltaAngle(prevAngle, _currentDragAngle);
        }

        private void StopWheelDrag()
        {
            if (_isWheelRunning)
            {
                return;
            }

            _isAttachedToPointer = false;

            // A slow release just lets the wheel coast and be decelerated; it does not request a
            // result.
            if (Mathf.Abs(_averageVelocity) < MIN_RADIAL_VELOCITY || !_isUnlocked)
            {
                return;
            }

            // The magnitude already passed the check above, so clamping sets it to exactly ±600,
            // for example 900 becomes 600 and -750 becomes -600.
            float initialVelocity = Mathf.Clamp(_averageVelocity, -MIN_RADIAL_VELOCITY, MIN_RADIAL_VELOCITY);

            bool startedByStroke = true;

            RequestSpinResult(initialVelocity, startedByStroke);
        }
        #endregion

        /// <summary>
        /// Marks the wheel as running and stores the direction, but does not rotate it; a listener
        /// must follow up with SpinToResult.
        /// </summary>
        private void RequestSpinResult(float initialVelocity, bool startedByStroke)
        {
            _isWheelRunning = true;
            _radialVelocity = initialVelocity;
            requestSpinSignal.Dispatch(startedByStroke);
        }

        public Coroutine SpinToResult(int targetSlice)
        {
            return StartCoroutine(SpinToResultRoutine(targetSlice));
        }
        
        /// <summary>
        /// Both rotations start at time 0: a quick relative -10 degree nudge over 0.1 s and a 2 s
        /// eased turn to Z = 360. The callbacks set and clear the running flag at the start and end
        /// of the sequence.
        /// </summary>
        public Tween CreateSimpleSpinAnimation()
        {
            return TweenFactory.UISequence()
                .AppendCallback(() => { _isWheelRunning = true; })
                .Insert(0f,
                    wheelTransform.DORotate(new Vector3(0, 0, -10f), 0.1f, RotateMode.FastBeyond360).SetRelative(true))
                .Insert(0f, wheelTransform.DORotate(new Vector3(0, 0, 360f), 2f, RotateMode.FastBeyond360)
                    .SetEase(easeOutAnimationCurve))
                .AppendCallback(() => { _isWheelRunning = false; });
        }

        private IEnumerator SpinToResultRoutine(int targetSlice)
        {
            AudioEngine.Instance.PlaySFX(Sounds.AdWheel.WHEEL_SPIN, false);
            _isWheelRunning = true;
            // Clamps the slice index and stores it in _targetSlice, which the angle formulas below
            // use.
            _targetSlice = Mathf.Clamp(targetSlice, 0, NUM_SLICES);
            spinParticleSystem.Stop(true);
            spinParticleSystem.Play(true);

            {
                float targetAngle;

                // Direction follows the velocity set by RequestSpinResult. Example for slice 2: a
                // positive spin aims at 90 + 1440 + 22.5 = 1552.5 plus the jitter, giving 1543 to
                // 1586, and a negative spin aims at 90 - 1440 + 22.5 = -1327.5 minus the jitter,
                // giving -1361 to -1318.
                if (_radialVelocity > 0f)
                {
                    targetAngle = _targetSlice * SLICE_RADIAL_SIZE + EASE_OUT_RADIAL_DISTANCE + HALF_SLICE_RADIAL_SIZE +
                                  UnityEngine.Random.Range(END_POSITION_RANGE_MIN, END_POSITION_RANGE_MAX);
                }
                else
                {
                    targetAngle = _targetSlice * SLICE_RADIAL_SIZE - EASE_OUT_RADIAL_DISTANCE + HALF_SLICE_RADIAL_SIZE -
                                  UnityEngine.Random.Range(END_POSITION_RANGE_MIN, END_POSITION_RANGE_MAX);
                }

                // Velocity is cleared so that, when the running flag drops, the wheel does not
                // keep coasting from the old value.
                _radialVelocity = 0f;
                yield return TweenFactory.UISequence()
                    .Append(wheelTransform.DORotate(new Vector3(0, 0, targetAngle), EASE_OUT_TIME, RotateMode.FastBeyond360)
                        .SetEase(easeOutAnimationCurve)).WaitForCompletion();
            }

            _isWheelRunning = false;
        }

        /// <summary>
        /// Runs every frame. Free-spin physics apply only when no tween owns the wheel, but the
        /// snapper step below always runs, so the snapper also follows tweened motion.
        /// </summary>
        private void UpdateWheelPhysics(float frameTime)
        {
            if (_isWheelRunning == false)
            {
                if (_isAttachedToPointer == false)
                {
                    ApplyDeceleration();
                }
                else
                {
                    // Turns the accumulated drag into degrees per second, for example 3 degrees
                    // over a 1/60 s frame gives 180.
                    _radialVelocity = _lastFrameDragDelta / frameTime;
                    _lastFrameDragDelta = 0f;

                    //Keep faster velocities so flicks are not slow down with the average filter
                    if (_radialVelocity > 0f && _radialVelocity > _averageVelocity ||
                        _radialVelocity < 0f && _radialVelocity < _averageVelocity)
                    {
                        _averageVelocity = _radialVelocity;
                    }
                    else
                    {
                        // Exponential smoothing. With an average of 100 and a new value of 50, the
                        // result is (900 + 50) / 10 = 95.
                        _averageVelocity = (_averageVelocity * 9f + _radialVelocity) / 10f;
                    }
                }

                //Use last velocity to move wheel
                wheelTransform.Rotate(0.0f, 0.0f, _radialVelocity * frameTime);
            }

            //Use wheel angle change to move snapper
            float wheelAngle = wheelTransform.eulerAngles.z;
            // eulerAngles.z lies in [0, 360), so a wrap is corrected below. Going from 350 to 5
            // gives -345, and adding 360 makes it 15.
            float deltaAngle = wheelAngle - _previousWheelAngle;

            if (deltaAngle > 180f)
            {
                deltaAngle -= 360f;
            }
            else if (deltaAngle < -180f)
            {
                deltaAngle += 360f;
            }

            _snapper.ApplyOffset(deltaAngle, wheelAngle + HALF_SLICE_RADIAL_SIZE);
            _previousWheelAngle = wheelAngle;
        }

        private void ApplyDeceleration()
        {
            // Friction is applied once per frame and does not depend on frame time; for example
            // 600 becomes about 521.7.
            _radialVelocity /= RADIAL_VELOCITY_DECELERATION;

            // Set slice stops at slice midpoint
            _radialVelocity -= SNAPPER_FORCE_STRENGTH * _snapper.GetTilt();

            // Very small values are snapped to zero so the wheel comes to a full stop.
            if (Mathf.Abs(_radialVelocity) < 0.00001f)
            {
                _radialVelocity = 0f;
            }
        }
        public void SetupEntry(int index, WheelSegmentData segmentData)
        {
            var entry = wheelEntryList[index];
            entry.SetupWithReward(index, segmentData);
        }
        
        public void SetUnlocked(bool isUnlocked)
        {
            // While false, drags and StartSpin are ignored, and a release never requests a result.
            _isUnlocked = isUnlocked;
        }

        public void StopWheel()
        {
            // Only clears the flag, which lets Update apply drag and deceleration again.
            _isWheelRunning = false;
        }
    }
}
