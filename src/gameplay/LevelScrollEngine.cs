/*
 * Scrolls the level upward by moving this transform, easing speed up and down, until a distance
 * budget taken from the level height is used up. Setup must run first: it caches the transform
 * that movement and JumpForward use, and it computes the budget. Each frame the caller uses Move
 * to scroll or StopWithDeceleration to slow down, and Stop halts at once. StartedScrolling and
 * StoppedScrolling fire on transitions between zero and positive speed, and ReachedLevelTop fires
 * when the budget is exhausted. The remaining budget also drives the completion percent.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.gameplay.config;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public class LevelScrollEngine : BaseEngine, ILevelScrollEngine
    {
        private const float SCROLLING_SPEED = 5.5f;
        private const float SCROLLING_SPEED_CHANGE_COEFF = 4;
        private const float SCROLLING_STOP_SPEED_THRESHOLD = 0.12f;
        
        public LevelScrollSensors levelScrollSensors;
        public Transform screenTop;
        public Transform screenMiddle;
        public Transform cullingTop;

        protected Transform _transform;
        protected float _movementSpeed;
        protected float _distanceAllowedToMove;
        private float _initialDistanceAllowedToMove;
        
        public LevelScrollEngine()
        {
            StartedScrollingSignal = new Signal();
            StoppedScrollingSignal = new Signal();
            ReachedLevelTopSignal = new Signal();
        }

        public void Setup(float levelHeight, ObjectiveType objectiveType)
        {
            _transform = transform;
            CalculateDistanceToMove(levelHeight);
            levelScrollSensors.Configure(objectiveType);
        }

        /// <summary>
        /// Moves only upward, never down. The remaining distance budget is not changed here.
        /// </summary>
        public void JumpForward(float height)
        {
            var newPosition = _transform.position;
            newPosition.y = Mathf.Max(newPosition.y, height);
            _transform.position = newPosition;
        }

        public void Move(float dt)
        {
            Accelerate(dt);
            ApplyMovementSpeed(dt);
        } 

        public void StopWithDeceleration(float dt)
        {
            Decelerate(dt);
            ApplyMovementSpeed(dt);
        }

        public void Stop()
        {
            StopMovement();
        }

        public bool IsMoving()
        {
            return _movementSpeed > 0;
        }

        public float DistanceAllowedToMove { get { return _distanceAllowedToMove; } }
        public ILevelScrollSensors LevelScrollSensors { get { return levelScrollSensors; } }

        public Signal StartedScrollingSignal { get; private set; }
        public Signal StoppedScrollingSignal { get; private set; }
        public Signal ReachedLevelTopSignal { get; private set; }

        public float GetCurrentScreenTopY()
        {
            return screenTop.transform.position.y;
        }

        public float GetCurrentScreenMiddleY()
        {
            return screenMiddle.transform.position.y;
        }

        public float GetCurrentCullingTopY()
        {
            return cullingTop.transform.position.y;
        }

        /// <summary>
        /// Returns 0 for a zero budget, which avoids dividing by zero. For example, an initial
        /// budget of 20 with 5 left gives 1 - 0.25 = 0.75, which is 75.
        /// </summary>
        public int GetLevelCompletionPercent()
        {
            if (_initialDistanceAllowedToMove <= 0)
            {
                return 0;
            }

            var completionRatio = 1 - (_distanceAllowedToMove / _initialDistanceAllowedToMove);
            var completionPercent = Mathf.RoundToInt(completionRatio * 100);
            
            return completionPercent;
        }

        private void CalculateDistanceToMove(float levelHeight)
        {
            // For example, a level height of 30 with the screen top at 10 gives 20. A screen top
            // above the level height is clamped to 0.
            _distanceAllowedToMove = levelHeight - screenTop.transform.position.y;
            _distanceAllowedToMove = Mathf.Max(0.0f, _distanceAllowedToMove);
            _initialDistanceAllowedToMove = _distanceAllowedToMove;
        }

        /// <summary>
        /// From a stop, speed starts at 0.12 and then lerps toward 5.5 by a fraction of 4*dt. With
        /// dt 0.02 it goes 0.12 + 0.08*5.38 ≈ 0.55. Mathf.Lerp clamps the fraction, so a dt of 0.25
        /// or more jumps straight to 5.5.
        /// </summary>
        private void Accelerate(float dt)
        {
            var movementSpeedBefore = _movementSpeed;
            
            // Starting from the threshold makes the speed positive on the first Move, which lets
            // StartedScrolling fire.
            if (_movementSpeed <= 0)
            {
                _movementSpeed = SCROLLING_STOP_SPEED_THRESHOLD;
            }
            
            if (_movementSpeed < SCROLLING_SPEED)
            {
                _movementSpeed = Mathf.Lerp(_movementSpeed, SCROLLING_SPEED, SCROLLING_SPEED_CHANGE_COEFF * dt);
                _movementSpeed = Mathf.Min(_movementSpeed, SCROLLING_SPEED);
            }
            else
            {
                _movementSpeed = SCROLLING_SPEED;
            }
            
            EvaluateStartStopped(movementSpeedBefore);
        }

        private void Decelerate(float dt)
        {
            // For example, 5.5 with dt 0.02 drops to 5.06. Once below 0.12, the speed snaps to
            // exactly 0 and StoppedScrolling fires.
            _movementSpeed = Mathf.Lerp(_movementSpeed, 0, SCROLLING_SPEED_CHANGE_COEFF * dt);
            if (_movementSpeed < SCROLLING_STOP_SPEED_THRESHOLD)
            {
                StopMovement();
            }
        }
        
        private void StopMovement(){
            var movementSpeedBefore = _movementSpeed;
            
            _movementSpeed = 0;

            EvaluateStartStopped(movementSpeedBefore);
        }

        private void ApplyMovementSpeed(float dt)
        {
            if (_movementSpeed > 0)
            {
                var distanceToMove = _movementSpeed * dt;
                // The clamp keeps the scroll from overshooting. At speed 5.5 and dt 0.02 the step
                // is 0.11, but with only 0.05 left it moves 0.05.
                distanceToMove = Mathf.Clamp(distanceToMove, 0.0f, _distanceAllowedToMove);

                _transform.Translate(distanceToMove * Vector3.up);
                _distanceAllowedToMove -= distanceToMove;

                ResolveReachingLevelTop();
            }
        }

        /// <summary>
        /// When the budget reaches 0, speed is zeroed and ReachedLevelTop is dispatched before
        /// StoppedScrolling.
        /// </summary>
        private void ResolveReachingLevelTop()
        {
            var movementSpeedBefore = _movementSpeed;
            
            if (_distanceAllowedToMove <= 0)
            {
                _movementSpeed = 0;
                ReachedLevelTopSignal.Dispatch();
            }

            EvaluateStartStopped(movementSpeedBefore);
        }

        /// <summary>
        /// Exact comparison with zero works because every stop assigns a literal 0 rather than a
        /// small remainder.
        /// </summary>
        private void EvaluateStartStopped(float movementSpeedBefore)
        {
            if (movementSpeedBefore.Equals(0.0f) && _movementSpeed > 0.0f)
            {
                StartedScrollingSignal.Dispatch();
            }
            else if (movementSpeedBefore > 0.0f && _movementSpeed.Equals(0.0f))
            {
                StoppedScrollingSignal.Dispatch();
            }
        }
    }
}
