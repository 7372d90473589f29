/*
 * Lowers the app's target frame rate to 30 unless callers hold high-frame-rate tokens, and can
 * time a device to decide whether those requests still get 60 or only 30. Callers take a token
 * from PushRequestHighFrameRate and return it through PopRequestHighFrameRate; the set of live
 * tokens decides the rate. Performance detection, when the feature flag allows, counts slow frames
 * in Update until its timer runs out, then FinishPerformanceDetection may mark the device as low
 * performance, which caps every high request at 30.
 */
using System.Collections.Generic;
using UnityEngine;
using fenlevio.application;

namespace fenlevio {
    public class FrameRateService : MonoBehaviour, IFrameRateService, IInjectable {
        private static FrameRateService _instance;

        /// <summary>
        /// Caches the first scene instance found on first access; stays null while no instance
        /// exists.
        /// </summary>
        public static FrameRateService Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<FrameRateService>();
                }

                return _instance;
            }
        }

        private class FrameRateTokenPool : StackBasedGenericPool<FrameRateToken> { }

        private bool _isLowPerformanceDevice = false;
        /// <summary>
        /// High requests resolve to 30 once a measurement has judged the device slow.
        /// </summary>
        private int AdjustedHighFPS => _isLowPerformanceDevice ? LOW_FPS : HIGH_FPS;
        private const int HIGH_FPS = 60;
        private const int LOW_FPS = 30;
        /// <summary>
        /// Compared with Time.unscaledDeltaTime, so this is 0.05 seconds per frame.
        /// </summary>
        private const float SLOW_FRAME_MS_THRESHOLD = 0.05f;
        private const float SLOW_FRAMES_FRACTION_THRESHOLD = 0.3f;
        private const int MIN_FRAMES_FOR_PERFORMANCE_MEASUREMENT = 10;
        private FrameRateTokenPool _tokenPool = new FrameRateTokenPool();
        private HashSet<FrameRateToken> _tokens = new HashSet<FrameRateToken>();
        private bool _isDetectingPerformance = false;
        private bool _isPaused = false;
        private int _framesAboveThreshold = 0;
        private int _totalFrames = 0;
        private float _performanceMeasurementTimer = 0;

        /// <summary>
        /// The token is tracked in a set, so the rate stays high until each outstanding token is
        /// popped.
        /// </summary>
        public FrameRateToken PushRequestHighFrameRate() {
            FrameRateToken token = _tokenPool.Spawn();
            _tokens.Add(token);
            UpdateHighFrameRate();
            return token;
        }

        public void PopRequestHighFrameRate(FrameRateToken token) {
            _tokens.Remove(token);
            _tokenPool.Despawn(token);
            UpdateHighFrameRate();
        }

        private void UpdateHighFrameRate() {
            // With no tokens held the target drops to 30 whatever the device verdict.
            Application.targetFrameRate = _tokens.Count > 0 ? AdjustedHighFPS : LOW_FPS;
        }

        public void StartPerformanceDetection(float measurementDuration) {
            if (FeatureFlagsContainer.Instance.capFpsOnSlowDevices) {
                SBDebug.AddBreadcrumb($"StartPerformanceDetection {measurementDuration}");
                // Reset clears the detecting flag, so it must run before the flag is set.
                Reset();
                _isDetectingPerformance = true;
                _performanceMeasurementTimer = measurementDuration;
            }
        }

        public void FinishPerformanceDetection() {
            if (FeatureFlagsContainer.Instance.capFpsOnSlowDevices) {
                SBDebug.AddBreadcrumb("FinishPerformanceDetection");
                _isDetectingPerformance = false;
                // More than 10 frames are needed; e.g. 30 slow of 100 gives 0.3, which marks the
                // device slow.
                if (_totalFrames > MIN_FRAMES_FOR_PERFORMANCE_MEASUREMENT) {
                    bool isLowPerformance = ((float)_framesAboveThreshold) / _totalFrames >= SLOW_FRAMES_FRACTION_THRESHOLD;
                    SetIsLowPerformanceDevice(isLowPerformance);
                }
            }
        }

        private void SetIsLowPerformanceDevice(bool isLowPerformance) {
            SBDebug.AddBreadcrumb($"SetIsLowPerformanceDevice {isLowPerformance}");
            _isLowPerformanceDevice = isLowPerformance;
            UpdateHighFrameRate();
        }

        private void Reset() {
            _isDetectingPerformance = false;
            _framesAboveThreshold = 0;
            _totalFrames = 0;
        }

        private void Update() {
            if (_isDetectingPerformance && !_isPaused) {
                float unscaledDeltaTime = Time.unscaledDeltaTime;
                if (unscaledDeltaTime > SLOW_FRAME_MS_THRESHOLD) {
                    _framesAboveThreshold++;
                }
                _totalFrames++;
                _performanceMeasurementTimer -= unscaledDeltaTime;
                // The timer only counts down on unpaused frames.
                if (_performanceMeasurementTimer < 0) {
                    FinishPerformanceDetection();
                }
            }
        }

        private void OnApplicationPause(bool isPaused) {
            // Resuming mid-measurement clears the counts and the detecting flag, so that run gives
            // no verdict.
            if (FeatureFlagsContainer.Instance != null &&
                FeatureFlagsContainer.Instance.capFpsOnSlowDevices &&
                _isDetectingPerformance &&
                _isPaused && !isPaused) {
                Reset();
            }

            _isPaused = isPaused;
        }
    }
}
