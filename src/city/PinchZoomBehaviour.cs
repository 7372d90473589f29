/*
 * Drives an orthographic camera over a rectangular map bounded by a 2D box collider. Pointer drag
 * pans the camera, while pinch and scroll zoom it about the touch point, and coroutines tween it
 * to a point, to a zoom level or along a path. Position writes made in this class go through
 * ClampTargetPosition, and zoom changes go through DoZooming, which checks the size against limits
 * rebuilt from the map size and aspect ratio. Drag and pinch may overshoot those limits with
 * rubber-band damping, and LateUpdate springs the camera back and applies drag inertia each frame.
 * Setup supplies the map size; until it runs, the elastic area is zero-sized.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.city {

    public class PinchZoomBehaviour : MonoBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IBeginMultiTouchHandler, IPinchHandler, IEndMultiTouchHandler, IScrollHandler {
        /// <summary>
        /// World-unit margin taken off the collider size to form the elastic area;
        /// ClampTargetPosition also trims half of it from each side when the elastic border is
        /// requested.
        /// </summary>
        public static float ELASTIC_BORDER_WIDTH = 2f;

        /// <summary>
        /// When set, drag, pinch and scroll deltas are ignored, but tweens, inertia and spring-back
        /// still move the camera.
        /// </summary>
        public bool isLocked;

        /// <summary>
        /// Its world position is the map centre, and its size, set by Setup, is the outer limit for
        /// the camera view.
        /// </summary>
        public BoxCollider2D clampPlane;

        [Space]
        public Camera targetCamera;

        /// <summary>
        /// Z value written into every position returned by ClampTargetPosition and
        /// GetCameraPosition.
        /// </summary>
        public float cameraDepth = -5;
        /// <summary>
        /// x is the base minimum and y the base maximum orthographic size; the working limits are
        /// rederived from these, the aspect ratio and the map size.
        /// </summary>
        public Vector2 orthographicSizeLimit = new Vector2(5.0f, 20.0f);

        [Header("Zoom speed modifiers")]
        public float zoomSpeedScroll = 1f;
        public float zoomSpeedPinch = 1f;

        [Header("Drag intertia")]
        public float dragInertiaDecelerationRate = 0.135f;
        /// <summary>
        /// Per-axis speed, in world units per second, below which inertia on that axis is set to
        /// zero.
        /// </summary>
        public float dragInertiaStopThreshold = 1f;

        [Header("Drag elasticity")]
        public bool isDragElastic = true;
        /// <summary>
        /// SmoothDamp time used to pull the camera back toward the elastic edge after a drag
        /// overshoot.
        /// </summary>
        public float dragElasticity = 0.1f;
        /// <summary>
        /// Passed to RubberDelta for drags; a larger value lets more of an overshoot through past
        /// the edge.
        /// </summary>
        public float dragOvershotCoefficient = 0.1f;

        [Header("Pinch elasticity")]
        public bool isPinchElastic = true;
        public float pinchElasticity = 0.1f;
        public float pinchOvershotCoefficient = 0.1f;

        public bool useTopBarCompensation;

        /// <summary>
        /// Working zoom limits: the minimum grows on screens narrower than 9:16, and the maximum
        /// shrinks so that the view fits in the elastic area.
        /// </summary>
        private float _minOrthographicSize;
        private float _maxOrthographicSize;

        private Vector3 _prevPosition;
        /// <summary>
        /// Drag start pointer and camera position; OnDrag measures the whole offset from these
        /// rather than adding up per-event steps.
        /// </summary>
        private Vector2 _pointerStartPosition;
        private Vector3 _cameraPositionAtDragStart;

        private bool _isPinching;
        private bool _isDragging;

        /// <summary>
        /// World units per second; while it is nonzero, inertia runs and a high frame rate is
        /// requested.
        /// </summary>
        private Vector2 _dragVelocity;
        private Vector2 _elasticSize;

        private float _currentAspectRatio;
        /// <summary>
        /// Fraction of screen height cut from the top of the camera viewport.
        /// </summary>
        private float _currentTopBarCompensation;

        /// <summary>
        /// Set by the focus and path routines and cleared by user input and Zoom; when set, an
        /// orientation change re-centres the camera on _focusedPoint.
        /// </summary>
        private bool _isFocused;
        private Vector3 _focusedPoint;

        public FrameRateToggle frameRateToggle;

        private void Awake() {
            _minOrthographicSize = orthographicSizeLimit.x;
            _maxOrthographicSize = orthographicSizeLimit.y;
            _currentAspectRatio = Screen.width / (float)Screen.height;

            CalculateTopBarCompensation();
        }

        /// <summary>
        /// Ratio of maximum to current size: 1 when fully zoomed out, 2 at half the maximum size.
        /// </summary>
        public float ZoomFactor {
            get {
                return _maxOrthographicSize / targetCamera.orthographicSize;
            }
        }

        /// <summary>
        /// Example: a 40×30 map at aspect 0.5 gives an elastic area of 38×28, so the maximum size
        /// becomes min(14, 38, orthographicSizeLimit.y), and the current size is clamped into the
        /// new limits.
        /// </summary>
        public void Setup(Vector2 colliderSize) {
            clampPlane.size = colliderSize;
            _elasticSize = new Vector2(colliderSize.x - ELASTIC_BORDER_WIDTH, colliderSize.y - ELASTIC_BORDER_WIDTH);

            CalculateOrthographicSize();
        }

        /// <summary>
        /// Keeps the current normalized zoom and only moves the camera.
        /// </summary>
        public Coroutine FocusOnPosition(Vector3 position, float duration) {
            return StartCoroutine(FocusOnPositionRoutine(position, GetNormalizedZoom(), duration));
        }

        public Coroutine FocusAndZoomOnPosition(Vector3 position, float normalizedZoomIn, float duration) {
            return StartCoroutine(FocusOnPositionRoutine(position, normalizedZoomIn, duration));
        }

        private IEnumerator FocusOnPositionRoutine(Vector3 position, float normalizedZoomIn, float duration) {
            StopDragInertia();

            // Finishing any camera tween and stopping inertia first keeps them from fighting the
            // new move.
            targetCamera.transform.DOComplete(true);
            Vector3 target = ClampTargetPosition(position, true);
            Vector3 travelVector = target - targetCamera.transform.position;
            float startZoom = GetNormalizedZoom();
            Vector3 startPosition = targetCamera.transform.position;

            // With no duration or no distance to travel, the camera jumps and the zoom is set at
            // once.
            if (duration > 0.0f && travelVector.sqrMagnitude > Mathf.Epsilon) {
                // Zoom is set before position in each step, because clamping reads the
                // orthographic size just set; this keeps each step in bounds as the view grows or
                // shrinks.
                yield return TweenFactory.UISequence()
                    .Insert(0, DOTween.To(x => {
                        SetNormalizedZoom(Mathf.Lerp(startZoom, normalizedZoomIn, x));
                        SetCameraPosition(Vector3.Lerp(startPosition, target, x), true);
                    }, 0, 1, duration))
                    .WaitForCompletion();
            } else {
                SetNormalizedZoom(normalizedZoomIn);
                // The raw position is passed; SetCameraPosition clamps it at the new zoom.
                SetCameraPosition(position, true);
            }

            // Storing the requested point, not the clamped one, lets an orientation change
            // re-centre on it under the new limits.
            _isFocused = true;
            _focusedPoint = position;
        }

        /// <param name="smooth">If set to<c>true</c>, uses a smoothed curve, else straight lines betwen waypoints</param>
        public Coroutine MoveCameraAlongPath(List<Vector3> waypoints, float timePer, bool smooth = true) {
            return StartCoroutine(MoveCameraAlongPathRoutine(waypoints, timePer, smooth));
        }

        /// <summary>
        /// Each waypoint is clamped inside the elastic area at the current zoom, because the path
        /// tween writes the transform directly. Total time is count × timePer, so 3 waypoints at
        /// 0.5 s take 1.5 s. The last waypoint becomes the focus point.
        /// </summary>
        private IEnumerator MoveCameraAlongPathRoutine(List<Vector3> waypoints, float timePer, bool smooth = true) {
            if (waypoints.Count > 0) {
                waypoints = waypoints.ConvertAll(x => ClampTargetPosition(x, true));
                yield return TweenFactory.UISequence()
                    .Insert(0, targetCamera.transform.DOPath(waypoints.ToArray(), waypoints.Count * timePer, smooth ? PathType.CatmullRom : PathType.Linear, PathMode.Ignore, 5, Color.blue))
                    .WaitForCompletion();
            }
            _isFocused = true;
            _focusedPoint = waypoints[waypoints.Count - 1];
        }

        /// <summary>
        /// The order matters here: limits and top bar compensation are rebuilt first, because the
        /// clamp below reads the new size and compensation.
        /// </summary>
        public void UpdateCameraForScreenOrientation(float aspectRatio) {
            _currentAspectRatio = aspectRatio;
            CalculateOrthographicSize();
            CalculateTopBarCompensation();

            if (_isFocused) {
                SetCameraPosition(ClampTargetPosition(_focusedPoint), false);
            } else {
                SetCameraPosition(ClampTargetPosition(GetCameraPosition()), false);
            }
        }


        private void CalculateOrthographicSize() {
            _maxOrthographicSize = GetMaxOrthographicSize();
            _minOrthographicSize = GetMinOrthographicSize();
            // The current size is pulled into the new limits so that a rotation never leaves the
            // camera out of range.
            targetCamera.orthographicSize = Mathf.Clamp(targetCamera.orthographicSize, _minOrthographicSize, _maxOrthographicSize);
        }

        private void CalculateTopBarCompensation() {
            // 0.5625 is 9/16. At aspect 0.45, (1.25 − 1) / 2 = 0.125, so the camera renders into
            // the lower 87.5% of the screen.
            if (useTopBarCompensation &&  _currentAspectRatio < 0.5625f) {
                _currentTopBarCompensation = (0.5625f / _currentAspectRatio - 1) / 2f;
            } else {
                _currentTopBarCompensation = 0 ;
            }

            targetCamera.rect = new Rect(0, 0, 1f, 1f - _currentTopBarCompensation);
        }

        /// <summary>
        /// On screens narrower than 9:16, the minimum size is scaled up so the visible width
        /// matches a 9:16 screen. At aspect 0.45 with limit 5, the factor is 1.25 and the minimum
        /// becomes 6.25 (width 5.625 either way).
        /// </summary>
        private float GetMinOrthographicSize() {
            float aspectReductionFactor = 1.0f;
            if (_currentAspectRatio < 9f / 16f) {
                aspectReductionFactor = (9f / 16f) / _currentAspectRatio;
            }
            return orthographicSizeLimit.x * aspectReductionFactor;
        }

        /// <summary>
        /// Largest size whose view fits the elastic area on both axes: half-height at most half the
        /// elastic height, and size × aspect at most half the elastic width, further capped by
        /// orthographicSizeLimit.y. For 38×28 at aspect 0.5 that is min(14, 38) = 14.
        /// </summary>
        private float GetMaxOrthographicSize() {
            Vector2 elasticSize = _elasticSize;
            var verticalMaxOrthographicSize = elasticSize.y / 2;
            var horizontalMaxOrthographicSize = elasticSize.x / _currentAspectRatio / 2;
            var minOrthographicSize = Mathf.Min(verticalMaxOrthographicSize, horizontalMaxOrthographicSize);
            return Mathf.Min(minOrthographicSize, orthographicSizeLimit.y);
        }

        
        private void LateUpdate()
        {
            // Unscaled time keeps inertia and spring-back running when the time scale is zero.
            var _deltaTime = Time.unscaledDeltaTime;
            var shouldRequestHighFrameRate = _isDragging || _isPinching || _dragVelocity != Vector2.zero;
            frameRateToggle.SetHighFrameRateRequest(shouldRequestHighFrameRate);
            DragUpdate(_deltaTime);
            PinchUpdate(_deltaTime);
        }
        
        #region IPointerHandlers

        /// <summary>
        /// Any new touch cancels leftover inertia before it becomes a drag.
        /// </summary>
        public void OnInitializePotentialDrag(PointerEventData eventData) {
            _dragVelocity = Vector2.zero;
        }

        public void OnBeginDrag(PointerEventData eventData) {
            _isDragging = true;
            _isFocused = false;

            _pointerStartPosition = eventData.position;
            _cameraPositionAtDragStart = GetCameraPosition();
        }

        public void OnEndDrag(PointerEventData eventData) {
            _isDragging = false;
        }

        public void OnDrag(PointerEventData eventData) {
            if (isLocked) {
                return;
            }
            Vector2 currentPointerPosition = eventData.position;
            // Total screen offset since the drag began, not since the last event.
            Vector2 positionDeltaInScreenSpace = currentPointerPosition - _pointerStartPosition;

            //transform screen delta pixels, to world delta pixels
            Vector3 translationVector = targetCamera.ScreenToWorldPoint(Vector3.zero) -
                                        targetCamera.ScreenToWorldPoint(new Vector3(positionDeltaInScreenSpace.x,
                                            positionDeltaInScreenSpace.y, 0));

            var originalPos = _cameraPositionAtDragStart + translationVector;
            // Overshoot for moving from the current camera position to the wanted one, measured
            // against the elastic area.
            Vector2 overshot = CalculateDragOvershot(originalPos - GetCameraPosition());
            // Adding it moves the wanted position back onto the elastic edge.
            originalPos += (Vector3)overshot;

            // RubberDelta then lets part of the overshoot back out. With overshot 2, map width 40
            // and coefficient 0.1 it returns about 0.2, so the camera sits 0.2 past the edge.
            if (isDragElastic) {
                if (overshot.x != 0) {
                    originalPos.x -= RubberDelta(overshot.x, clampPlane.size.x, dragOvershotCoefficient);
                }
                if (overshot.y != 0) {
                    originalPos.y -= RubberDelta(overshot.y, clampPlane.size.y, dragOvershotCoefficient);
                }
            }

            // The final clamp uses the collider bounds without the border, leaving room for the
            // rubber-band stretch.
            SetCameraPosition(originalPos, false);
        }

        /// <summary>
        /// Returns the per-axis shift that would bring the view, after moving by delta, back inside
        /// the elastic area; an axis that stays inside gets zero. A positive value means the left
        /// or bottom edge was crossed, a negative value the right or top. Example: elastic min x
        /// −19 with a moved view min x of −20 gives +1.
        /// </summary>
        private Vector2 CalculateDragOvershot(Vector2 delta) {
            Vector2 overshot = Vector2.zero;

            Bounds clampBounds = new Bounds(clampPlane.transform.position, _elasticSize);
            Bounds moveBounds = new Bounds(GetCameraPosition(),
                new Vector3(targetCamera.orthographicSize * 2 * _currentAspectRatio, targetCamera.orthographicSize * 2, 0));
            Vector2 postMoveMin = (Vector2)moveBounds.min + delta;
            Vector2 postMoveMax = (Vector2)moveBounds.max + delta;
            if (postMoveMin.x < clampBounds.min.x) {
                overshot.x = clampBounds.min.x - postMoveMin.x;
            } else if (postMoveMax.x > clampBounds.max.x) {
                overshot.x = clampBounds.max.x - postMoveMax.x;
            }

            if (postMoveMin.y < clampBounds.min.y) {
                overshot.y = clampBounds.min.y - postMoveMin.y;
            } else if (postMoveMax.y > clampBounds.max.y) {
                overshot.y = clampBounds.max.y - postMoveMax.y;
            }

            return overshot;
        }

        public void StopDragInertia() {
            _dragVelocity = Vector2.zero;
        }

        /// <summary>
        /// The view centre may stray from the collider centre by half the map size minus half the
        /// view size on each axis. Horizontal room also loses the top-bar fraction times half the
        /// view width, and with the elastic border both axes lose half the border width. Map 40
        /// wide, size 10, aspect 0.5 and no bar allows x within ±15.
        /// </summary>
        private Vector3 ClampTargetPosition(Vector3 targetPosition, bool useElasticBorder = false) {
            Vector3 center = clampPlane.transform.position;

            float clampDiffHorizontal = clampPlane.size.x / 2f - targetCamera.orthographicSize * _currentAspectRatio;
            clampDiffHorizontal -= _currentTopBarCompensation * targetCamera.orthographicSize * _currentAspectRatio;

            float clampDiffVertical = clampPlane.size.y / 2f - targetCamera.orthographicSize;

            if (useElasticBorder) {
                clampDiffHorizontal -= ELASTIC_BORDER_WIDTH / 2;
                clampDiffVertical -= ELASTIC_BORDER_WIDTH / 2;
            }

            targetPosition.x = Mathf.Clamp(targetPosition.x, center.x - clampDiffHorizontal, center.x + clampDiffHorizontal);
            targetPosition.y = Mathf.Clamp(targetPosition.y, center.y - clampDiffVertical, center.y + clampDiffVertical);

            targetPosition.z = cameraDepth;

            return targetPosition;
        }

        /// <summary>
        /// After release, each axis either springs toward the elastic edge with SmoothDamp (elastic
        /// and out of bounds) or decays and snaps to zero under the threshold, then advances by
        /// velocity × deltaTime. While dragging, the method only estimates velocity.
        /// </summary>
        private void DragUpdate(float deltaTime) {
            // Overshoot at the current position, measured once before both axes are processed.
            Vector2 overshot = CalculateDragOvershot(Vector2.zero);
            if (!_isDragging && _dragVelocity != Vector2.zero) {
                Vector2 position = GetCameraPosition();
                for (int i = 0; i < 2; ++i) {
                    if (isDragElastic && overshot[i] != 0) {
                        var cameraPosition = GetCameraPosition();
                        float vel = _dragVelocity[i];
                        position[i] = Mathf.SmoothDamp(cameraPosition[i], cameraPosition[i] + overshot[i], ref vel, dragElasticity, float.PositiveInfinity, deltaTime);
                        // The damped velocity is stored so the spring carries over between frames.
                        _dragVelocity[i] = vel;
                    } else {
                        // With rate 0.135 at 60 fps, the factor is about 0.967 per frame.
                        _dragVelocity[i] *= Mathf.Pow(dragInertiaDecelerationRate, deltaTime);
                        if (Mathf.Abs(_dragVelocity[i]) < dragInertiaStopThreshold) {
                            _dragVelocity[i] = 0;
                        }
                    }

                    position[i] += _dragVelocity[i] * deltaTime;
                }

                // Once both axes have stopped, the position is left untouched.
                if (_dragVelocity != Vector2.zero) {
                    if (!isDragElastic) {
                        // Without elasticity the step is cut off at the elastic edge.
                        overshot = CalculateDragOvershot(position - (Vector2)GetCameraPosition());
                        position += overshot;
                    }

                    SetCameraPosition(position, false);
                }
            }

            if(_isDragging) {
                var movementVector = (GetCameraPosition() - _prevPosition)/deltaTime;
                // Velocity is smoothed toward this frame's displacement per second with weight 10
                // × deltaTime, about 0.17 at 60 fps; it becomes the starting inertia on release.
                _dragVelocity = Vector2.Lerp(_dragVelocity, movementVector, deltaTime * 10);
            }
            // Updated every frame, so the first drag frame measures from a current position.
            _prevPosition = GetCameraPosition();
        }

        #endregion

        public Coroutine Zoom(float normalizedZoomIn, float duration) {
            return StartCoroutine(ZoomRoutine(normalizedZoomIn, duration));
        }

        /// <summary>Smoothly zooms camera to new zoom value</summary>
        /// <param name="normalizedZoomIn"> Normalized zoom to smoothly transition to</param>
        /// <param name="duration"> Duration of zooming transition</param>
        private IEnumerator ZoomRoutine(float normalizedZoomIn, float duration) {
            // Focus is cleared and camera tweens are completed; with no duration, or when already
            // at the target, the zoom is set at once.
            _isFocused = false;
            targetCamera.transform.DOComplete(true);

            if(duration > 0.0f && normalizedZoomIn != GetNormalizedZoom()) {
                yield return TweenFactory.UISequence()
                    .Insert(0, DOTween.To(() => GetNormalizedZoom(), z => SetNormalizedZoom(z), normalizedZoomIn, duration))
                    .WaitForCompletion();
            } else {
                SetNormalizedZoom(normalizedZoomIn);
                yield break;
            }

        }

        /// <summary>
        /// Returns 0 at the maximum size (fully out) and 1 at the minimum. With limits 5 and 20 and
        /// size 12.5, (20 − 12.5) / 15 = 0.5. The value leaves 0..1 while a zoom overshoot is
        /// showing.
        /// </summary>
        public float GetNormalizedZoom() {
            float range = (_maxOrthographicSize - _minOrthographicSize);
            float curSize = targetCamera.orthographicSize;
            return (_maxOrthographicSize - curSize) / range;
        }

        /// <summary>
        /// Converts back to a size and applies the difference through DoZooming with a centred
        /// origin, so the same overshoot handling and reclamp apply. Zoom 0.5 with limits 5..20
        /// targets 12.5.
        /// </summary>
        public void SetNormalizedZoom(float normalizedZoomIn) {
            float curSize = targetCamera.orthographicSize;
            float range = (_maxOrthographicSize - _minOrthographicSize);
            float targetSize = _maxOrthographicSize - (normalizedZoomIn * range);
            float sizeToChange = curSize - targetSize;

            DoZooming(sizeToChange, Vector3.zero);
        }

        #region IMultiTouchHandlers

        /// <summary>
        /// Starting a pinch stops drag inertia and marks pinching, which pauses zoom spring-back in
        /// PinchUpdate.
        /// </summary>
        public void OnBeginMultiTouch(PinchEventData data) {
            _isPinching = true;
            _isFocused = false;
            StopDragInertia();
        }

        public void OnEndMultiTouch(PinchEventData data) {
            _isPinching = false;
        }

        public void OnPinch(PinchEventData eventData) {
            if (isLocked) {
                return;
            }
            _isPinching = true;
            _isFocused = false;
            //calculate current position
            Vector3 origin = targetCamera.ScreenToViewportPoint(new Vector3(eventData.position.x, eventData.position.y, 0f));
            origin -= Vector3.one * 0.5f;
            origin *= 2f;

            // Size / (Screen.height / 2) is world units per pixel, so a pinch of N pixels changes
            // the size by N such units at the current zoom.
            float delta = eventData.pinchDelta * (targetCamera.orthographicSize / (Screen.height / 2f));
            DoZooming(delta * zoomSpeedPinch, origin);
        }

        public void OnScroll(PointerEventData eventData) {
            if (isLocked) {
                return;
            }
            _isFocused = false;
            //if there are any drag inertia, we should stop it, when user starts zooming
            StopDragInertia();

            Vector3 origin = targetCamera.ScreenToViewportPoint(new Vector3(eventData.position.x, eventData.position.y, 0f));
            origin -= Vector3.one*0.5f;
            origin *= 2f;
            // Positive scroll y shrinks the size, which zooms in.
            DoZooming(eventData.scrollDelta.y*zoomSpeedScroll, origin);
        }

        /// <summary>
        /// Subtracts delta from the size, so a positive delta zooms in. A size beyond the limits is
        /// pulled to the limit, then let back out by RubberDelta when pinch elasticity is on. The
        /// camera then shifts by origin × size change (× aspect on x) so the point under the origin
        /// stays put: origin (1,0), size 10→8 and aspect 0.5 move x by +1.
        /// </summary>
        private void DoZooming(float delta, Vector3 origin) {
            Vector3 position = GetCameraPosition();
            float prevCameraSize = targetCamera.orthographicSize;
            float targetCameraSize = targetCamera.orthographicSize - delta;

            var overshot = CalculateZoomOvershot(targetCameraSize - targetCamera.orthographicSize);
            targetCameraSize += overshot;

            if (isPinchElastic && overshot != 0) {
                float maxMinDif = _maxOrthographicSize - _minOrthographicSize;
                targetCameraSize -= RubberDelta(overshot, maxMinDif, pinchOvershotCoefficient);
            }

            targetCamera.orthographicSize = targetCameraSize;

            Vector3 positionDelta = origin;
            positionDelta.z = 0;
            positionDelta.x = positionDelta.x * (-1 * (targetCamera.orthographicSize - prevCameraSize) * _currentAspectRatio);
            positionDelta.y = positionDelta.y * (-1 * (targetCamera.orthographicSize - prevCameraSize));
            Vector3 finalPosition = position + positionDelta;

            SetCameraPosition(finalPosition, false);
        }

        /// <summary>
        /// Correction that brings size + delta back into the limits: positive below the minimum,
        /// negative above the maximum, zero inside.
        /// </summary>
        private float CalculateZoomOvershot(float delta) {
            float overshot = 0;
            float orthographicSize = targetCamera.orthographicSize;
            orthographicSize += delta;
            if (orthographicSize < _minOrthographicSize ) {
                overshot = _minOrthographicSize - orthographicSize;
            } else if (orthographicSize > _maxOrthographicSize) {
                overshot = _maxOrthographicSize - orthographicSize;
            }

            return overshot;
        }

        /// <summary>
        /// When not pinching, a size outside the limits springs back. A fresh zero velocity each
        /// frame makes every frame cover part of the remaining gap.
        /// </summary>
        private void PinchUpdate(float deltaTime) {
            if (!_isPinching) {
                float overshot = CalculateZoomOvershot(0);
                if (isPinchElastic && overshot != 0) {
                    float orthographicSize = targetCamera.orthographicSize;
                    float vel = 0;
                    orthographicSize = Mathf.SmoothDamp(orthographicSize, orthographicSize + overshot, ref vel, pinchElasticity, float.PositiveInfinity, deltaTime);
                    targetCamera.orthographicSize = orthographicSize;
                }
            }
        }

        /// <summary>
        /// Maps an overshoot to an allowed stretch with the same sign. For small overshoot it is
        /// about overshoot × coefficient, and it approaches size as overshoot grows without
        /// reaching it; overshoot 2, size 40 and coefficient 0.1 give about 0.2.
        /// </summary>
        static float RubberDelta(float overStretching, float size, float overshotCoefficient) {
            return (1 - (1 / (Mathf.Abs(overStretching) * overshotCoefficient / size + 1))) * size * Mathf.Sign(overStretching);
        }

        #endregion

        /// <summary>
        /// Camera x and y, with z replaced by cameraDepth.
        /// </summary>
        private Vector3 GetCameraPosition() {
            var pos = targetCamera.transform.position;
            return new Vector3(pos.x, targetCamera.transform.position.y, cameraDepth);
        }

        private void SetCameraPosition(Vector3 position, bool useElasticBorder) {
            targetCamera.transform.position = ClampTargetPosition(position, useElasticBorder);
        }
    }
}
