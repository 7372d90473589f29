/*
 * Translates raw screen taps and drag phases into CannonInputResult values for the cannon. Each
 * position is first tested, in world space, against the two circular swap areas. Otherwise
 * CannonAngleCalculator gives an angle, a distance and whether the touch falls outside the aiming
 * zone. A drag yields None on start, Aim while moving inside the zone, and Shoot on release inside
 * it. Leaving the zone or entering a swap area gives PauseAiming during a drag and StopAiming on
 * release. The calculator's input filters are reset at each start and each interruption, so a new
 * aim does not carry over earlier input.
 */
using UnityEngine;

namespace fenlevio.gameplay
{
    public class CannonInputHelper
    {
        private readonly Transform _inputCenterAnchor;
        private readonly BubblesSwapArea _swapArea;
        private readonly CannonAngleCalculator _cannonAngleCalculator;
        private readonly Camera _gameCamera;
        
        private bool _isDragging;
        private Vector2 _latestDragPosition;

        public CannonInputHelper(Transform inputCenterAnchor, Camera gameCamera, BubblesSwapArea bubblesSwapArea)
        {
            _inputCenterAnchor = inputCenterAnchor;
            _gameCamera = gameCamera;
            _swapArea = bubblesSwapArea;
            _cannonAngleCalculator = new CannonAngleCalculator(_inputCenterAnchor, _gameCamera);
        }

        /// <summary>
        /// Re-sends the last drag position as InProgress while a drag is active, so results refresh
        /// without new touch events.
        /// </summary>
        public void Update(float dt)
        {
            if (_isDragging)
            {
                HandleDrag(this._latestDragPosition, GameplayInputEngine.DragInputState.InProgress);
            }
        }

        /// <summary>
        /// A tap in a swap area requests a swap; a tap inside the aiming zone aims and shoots in
        /// one result. A tap elsewhere returns the result with its default field values. Filters
        /// are reset first, so the tap's angle does not depend on earlier drags.
        /// </summary>
        public CannonInputResult HandleTap(Vector2 position)
        {
            var result = new CannonInputResult();
            var isSwapTouch = IsTouchInSwapArea(ScreenToWorld(position));
            if (isSwapTouch)
            {
                result.type = CannonInputResultType.SwapBubbles;
            }
            else
            {
                _cannonAngleCalculator.ResetInputFilters();
                var angle = _cannonAngleCalculator.Angle(position, out bool isOutside, out float distance);
                if (!isOutside)
                {
                    result.type = CannonInputResultType.AimAndShoot;
                    result.angle = angle;
                    result.distance = distance;
                }
            }
            return result;
        }

        public CannonInputResult HandleDrag(Vector2 position, GameplayInputEngine.DragInputState state)
        {
            CannonInputResult result;
            switch (state)
            {
                case GameplayInputEngine.DragInputState.Started:
                {
                    result = HandleDragStarted(position);
                }break;

                case GameplayInputEngine.DragInputState.InProgress:
                {
                    result = HandleDragInProgress(position);
                }break;

                case GameplayInputEngine.DragInputState.Ended:
                {
                    result = HandleDragEnded(position);
                }break;

                // Any drag state other than the three handled ones stops aiming.
                default:
                {
                    result = new CannonInputResult(CannonInputResultType.StopAiming);
                }break;
            }

            _latestDragPosition = position;
            
            return result;
        }

        /// <summary>
        /// Returns None because no angle is computed until the drag moves or ends.
        /// </summary>
        private CannonInputResult HandleDragStarted(Vector2 position)
        {
            _isDragging = true;
            _cannonAngleCalculator.ResetInputFilters();
            return new CannonInputResult(CannonInputResultType.None);
        }
        
        private CannonInputResult HandleDragInProgress(Vector2 position)
        {
            var result = HandleDragAfterStart(position, true);
            return result;
        }
        
        private CannonInputResult HandleDragEnded(Vector2 position)
        {
            var result = HandleDragAfterStart(position, false);
            return result;
        }

        /// <summary>
        /// isDragging tells a moving drag from a release: inside the zone it picks Aim or Shoot,
        /// and in a swap area or outside the zone it picks PauseAiming or StopAiming.
        /// </summary>
        private CannonInputResult HandleDragAfterStart(Vector2 position, bool isDragging)
        {
            var result = new CannonInputResult();
            var isSwapTouch = IsTouchInSwapArea(ScreenToWorld(position));
            if (isSwapTouch)
            {
                _cannonAngleCalculator.ResetInputFilters();
                result.type = isDragging ? CannonInputResultType.PauseAiming : CannonInputResultType.StopAiming;
            }
            else
            {
                var angle = _cannonAngleCalculator.Angle(position, out bool isOutside, out float distance);
                if (isOutside)
                {
                    _cannonAngleCalculator.ResetInputFilters();
                    result.type = isDragging ? CannonInputResultType.PauseAiming : CannonInputResultType.StopAiming;
                }
                else if (isDragging)
                {
                    result = HandleAim(angle, distance);
                }
                else
                {
                    result = HandleShoot(angle, distance);
                }
            }
            return result;
        }
        
        private CannonInputResult HandleAim(float angle, float distance)
        {
            return new CannonInputResult()
            {
                type = CannonInputResultType.Aim,
                angle = angle,
                distance = distance
            };
        }

        private CannonInputResult HandleShoot(float angle, float distance)
        {
            var result = new CannonInputResult();
            // Only a shot ends the drag here; the Update re-send stops after this.
            _isDragging = false;
            result.type = CannonInputResultType.Shoot;
            result.angle = angle;
            result.distance = distance;
            return result;
        }
        
        /// <summary>
        /// Returns true when the point lies strictly inside either circle, so a point exactly at
        /// the radius distance is outside; returns false when no swap area is set.
        /// </summary>
        private bool IsTouchInSwapArea(Vector3 worldTouchPosition)
        {
            if (_swapArea != null)
            {
                var distanceToCenter = Vector3.Distance(worldTouchPosition, _swapArea.queuedBubbleSwapAreaCenter.position);
                if (distanceToCenter < _swapArea.queuedBubbleSwapAreaRadius)
                {
                    return true;
                }
                distanceToCenter = Vector3.Distance(worldTouchPosition, this._swapArea.loadedBubbleSwapAreaCenter.position);
                if (distanceToCenter < _swapArea.loadedBubbleSwapAreaRadius)
                {
                    return true;
                }
            }

            return false;
        }

        public Vector3 ScreenToWorld(Vector2 screenPosition)
        {
            var worldTouchPos = _gameCamera.ScreenToWorldPoint(screenPosition);
            // Z is zeroed so the distance checks against the swap area centres are measured in the
            // gameplay plane.
            worldTouchPos.z = 0f;
            return worldTouchPos;

        }
    }
}
