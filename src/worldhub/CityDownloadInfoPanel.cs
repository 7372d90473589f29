/*
 * Shows a download overlay for one CDN package: a darkening image plus either a progress panel or
 * a status message. Each frame, Update asks GetCurrentState for a State built from CDNService
 * queries. UpdateUI then swaps panels and texts when that state changes, or on every frame while
 * downloading. State and progress results sit in static per-package caches that stay valid for
 * 0.25 s of real time. SetupWithCDNPackageName must run first, and with no package name the panel
 * reports Ready.
 */
using System.Collections.Generic;
using System.Diagnostics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;

namespace fenlevio.worldhub
{
    public class CityDownloadInfoPanel : MonoBehaviour
    {
        public Image darkenImage;

        public Transform progressPanel;
        public AnimatedLoadingLabel progressTitleLabel;
        public TextMeshProUGUI progressLabel;
        public Image progressBar;

        public Transform statusPanel;
        public TextMeshProUGUI statusLabel;

        private string _packageName;
        private bool _didStartDownload = false;

        /// <summary>
        /// Seconds of real time that a cached state or progress value is reused before CDNService
        /// is queried again.
        /// </summary>
        private const float CACHE_DURATION = 0.25f;

        /// <summary>
        /// Read once in SetupWithCDNPackageName; when true, the panel is Ready without any further
        /// CDN queries.
        /// </summary>
        private bool _cachedHasPackage;

        /// <summary>
        /// Static, so all panels for the same package share one result per cache window.
        /// </summary>
        private static readonly Dictionary<string, CachedState> _stateCache = new Dictionary<string, CachedState>();
        private static readonly Dictionary<string, CachedProgress> _progressCache = new Dictionary<string, CachedProgress>();
        private struct CachedProgress
        {
            public float progress;
            public float time;
        }
        private struct CachedState
        {
            public State state;
            public float time;
        }

        public enum State
        {
            Invalid = 0,
            Ready,
            TapToDownload,
            Downloading,
            Error,
            DiskFull
        }

        /// <summary>
        /// The scene's original darken color; its alpha is the most opaque the fade reaches.
        /// </summary>
        private Color _darkenColor;
        private State _prevState;
        private bool _ciIsUpdateDisabled;
        private float _prevSampleTime = -1f;

        private void Awake()
        {
            this._darkenColor = this.darkenImage.color;
        }

        public void SetupWithCDNPackageName(string cdnPackageName)
        {
            _packageName = cdnPackageName;
            _cachedHasPackage = CDNService.Instance.HasPackageAvailable(_packageName);
        }

        /// <summary>
        /// t = 0 gives the full original alpha and t = 1 gives zero; for example, alpha 0.8 at t =
        /// 0.5 gives 0.4. Mathf.SmoothStep clamps, so a negative t gives full alpha, while a t
        /// above 1 or a repeat of the last t is ignored.
        /// </summary>
        public void SampleDarkenAtTime(float t)
        {
            if(t == this._prevSampleTime || t > 1f)
            {
                return;
            }
            float alpha = Mathf.SmoothStep(0f, this._darkenColor.a, 1f - t);
            this.darkenImage.color = new Color(this._darkenColor.r, this._darkenColor.g, this._darkenColor.b, alpha);
            this._prevSampleTime = t;
        }

        private void Update()
        {
            State currentState = GetCurrentState();

            // Downloading redraws every frame so the percentage and bar keep moving. _prevState
            // starts as Invalid, which GetCurrentState never returns, so the first frame always
            // draws.
            if(currentState != _prevState || currentState == State.Downloading)
            {
                UpdateUI(currentState);
            }

            _prevState = currentState;
        }

        private State GetCurrentState()
        {
            // A null or empty name means there is nothing to download, so it shows as Ready; this
            // return and the next one skip the cache.
            if(!string.IsNullOrEmpty(this._packageName) == false)
            {
                return State.Ready;
            }

            if (_cachedHasPackage == true)
            {
                return State.Ready;
            }

            string packageName = _packageName;
            float now = Time.realtimeSinceStartup;
            CachedState cachedState;
            if (_stateCache.TryGetValue(packageName, out cachedState) && now < cachedState.time + CACHE_DURATION)
            {
                return cachedState.state;
            }

            State state = State.Invalid;

            float downloadProgress = GetPackageDownloadProgress();
            bool isDownloading = CDNService.Instance.IsDownloadingPackage(this._packageName);
            bool isMarkedForDownload = CDNService.Instance.IsPackageMarkedForDownload(this._packageName);
            bool isPackageError = CDNService.Instance.DidPackageDownloadFailRecently(this._packageName);

            // && binds tighter than ||. The state is Downloading when the package is queued
            // without a recent failure, or is downloading with progress in [0, 1). Failing that,
            // progress of 1 or more beats an error.
            if (isMarkedForDownload && isPackageError == false || isDownloading && 0f <= downloadProgress && downloadProgress < 1f)
            {
                state = State.Downloading;
            }
            else if(downloadProgress >= 1f)
            {
                state = State.Ready;
            }
            else if(isPackageError)
            {
                state = State.Error;
            }
            else
            {
                state = State.TapToDownload;
            }

            // Lack of disk space overrides every state except Ready.
            if(state != State.Ready && CDNService.Instance.IsOutOfDiskSpace())
            {
                state = State.DiskFull;
            }

            _stateCache[packageName] = new CachedState() {
                state = state,
                time = now,
            };

            return state;
        }

        private void UpdateUI(State currentState)
        {
            // Ready hides everything; Invalid, reachable only through CI_SetState, shows just the
            // darkening.
            darkenImage.gameObject.SetActiveOnce(currentState != State.Ready);

            progressPanel.gameObject.SetActiveOnce(currentState == State.Downloading);

            statusPanel.gameObject.SetActiveOnce(currentState == State.TapToDownload 
                || currentState == State.Error 
                || currentState == State.DiskFull);

            switch (currentState)
            {
                case State.TapToDownload:
                    statusLabel.text = L.Format(LocaKeys.WORLD_HUB_start_loading_assets);
                    break;
                case State.Error:
                    statusLabel.text = L.Format(LocaKeys.WORLD_HUB_no_internet_connection);
                    break;
                case State.DiskFull:
                    statusLabel.text = L.Format(LocaKeys.WORLD_HUB_not_enough_storage);
                    break;
                case State.Downloading:

                    progressTitleLabel.StartAnimating(LocaKeys.WORLD_HUB_assets_loading_in_progress);

                    float downloadProgress = GetPackageDownloadProgress();
                    // Rounded up, so 0.423 shows 43% and any progress above zero shows at least
                    // 1%.
                    progressLabel.text = string.Format("{0}%", Mathf.CeilToInt(downloadProgress * 100));
                    progressBar.fillAmount = downloadProgress;
                    break;
            }
        }

        /// <summary>
        /// Uses the same 0.25 s scheme in a separate dictionary, so the state and the bar can each
        /// read a value up to one window old.
        /// </summary>
        private float GetPackageDownloadProgress()
        {
            string packageName = _packageName;
            float now = Time.realtimeSinceStartup;
            CachedProgress cachedProgress;
            float progress;
            if (_progressCache.TryGetValue(packageName, out cachedProgress) && now < cachedProgress.time + CACHE_DURATION)
            {
                progress = cachedProgress.progress;
            }
            else
            {
                progress = CDNService.Instance.PackageDownloadProgress(_packageName);
                _progressCache[packageName] = new CachedProgress() {
                    progress = progress,
                    time = now,
                };
            }

            return progress;
        }

        /// <summary>
        /// Calls are compiled away unless SPIRIT_BUBBLES_CI is defined. The next Update redraws
        /// from the real state only if it differs from _prevState or is Downloading.
        /// </summary>
        [Conditional("SPIRIT_BUBBLES_CI")]
        public void CI_SetState(State state)
        {
            UpdateUI(state);
        }
    }
}
