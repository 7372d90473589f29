using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace fenlevio.application
{
    /// <summary>
    /// Runs queued downloads one at a time on a single coroutine chain. Failed downloads are
    /// retried with the next strategy until the strategies run out, and then the URL is marked as
    /// failed for the session.
    /// </summary>
    public class DownloadService : MonoBehaviour
    {
        Coroutine _workRoutine;
        readonly Queue<PendingDownload> _pendingDownloads = new Queue<PendingDownload>();
        private readonly HashSet<string> _recentlyFailedDownloadURLs = new HashSet<string>();

        /// <summary>
        /// Matches only on URL, so the same URL queued for two destination paths counts as one
        /// download.
        /// </summary>
        private PendingDownload FindPendingDownloadByUrl(string url)
        {
            foreach (var download in _pendingDownloads)
            {
                if (download.url == url)
                {
                    return download;
                }
            }
            return null;
        }

        /// <summary>
        /// Checks if a download with this URL exists in the queue
        /// NOTE: this does not check for actually downloaded files
        /// </summary>
        public bool IsDownloadScheduled(string url)
        {
            return FindPendingDownloadByUrl(url) != null;
        }

        /// <summary>
        /// Returns the download progress for the given URL scheduled with DownloadFile
        /// Values range from 0f to 1f.
        /// </summary>
        public float GetProgressForDownload(string url)
        {
            // Returns 0 for URLs that are not queued, including ones that already finished or
            // permanently failed.
            PendingDownload download = FindPendingDownloadByUrl(url);
            if (download != null)
            {
                return download.GetProgress();
            }
            return 0;
        }

        /// <summary>
        /// Cannot hold on to a permanently fail download forever, so we keep it for the rest of the session
        /// When the app restarts, the user can retry.
        /// This list is cleared when we schedule a re-attempted download.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool DidDownloadFailRecently(string url)
        {
            return _recentlyFailedDownloadURLs.Contains(url);
        }

        /// <summary>
        /// Meant for high-priority downloads.
        /// Queues the download to start immediately (will wait for started downloads to finish of course)
        /// The provided destination path will be created, including all subfolders.
        /// If there is already a url being downloaded to that path, it will be ignored.
        /// </summary>
        public void DownloadFile(string url, string destinationPath)
        {
            // A second request for a URL already in the queue is dropped, even if its destination
            // path differs.
            PendingDownload download = FindPendingDownloadByUrl(url);
            if (download != null)
            {
                return;
            }

            // Remove from failed downloads, so we don't only allow it to retry once anymore, but endlessly
            _recentlyFailedDownloadURLs.Remove(url);

            _pendingDownloads.Enqueue(new PendingDownload(url, destinationPath));
            StartWorkRoutine();
        }

        void StartWorkRoutine()
        {
            // Only one work routine may exist. Without this guard two coroutines would peek and
            // dequeue the same queue concurrently.
            if (_workRoutine != null) { return; }

            this._workRoutine = StartCoroutine(Work());
        }

        IEnumerator Work()
        {
            // Ends without clearing _workRoutine, so callers must only start it with a non-empty
            // queue, as DownloadFile does.
            if (_pendingDownloads.Count == 0) { yield break; }

            // We do not want to Dequeue here, as we want to persist the Queue until a successful download or permafail
            // For that we peek at the first item instead, and will only dequeue it at the end of this function
            var pendingDownload = _pendingDownloads.Peek();
            // Keeping the item at the head while it runs keeps FindPendingDownloadByUrl finding
            // it, so progress queries and duplicate checks still work.
            yield return StartCoroutine(pendingDownload.StartAndAwait(this));

            // Only dequeue after the download has finished.
            _pendingDownloads.Dequeue();

            if (!pendingDownload.WasSuccessful())
            {
                // Re-enqueueing goes to the tail, so other queued downloads get their turn before
                // this one's next strategy.
                if (pendingDownload.HasFallback())
                {
                    // If we have more fallback strategies, re-enqueue the download, so it happens right away
                    _pendingDownloads.Enqueue(pendingDownload);
                }
                else
                {
                    // Overrides the tracked result type with "PermaFail". It may be suppressed if
                    // this URL already tracked a Fail or Timeout this session.
                    pendingDownload.TrackOtherError("PermaFail", string.Empty);
                    _recentlyFailedDownloadURLs.Add(pendingDownload.url);
                }
            }
            // Each item is handled by a fresh coroutine, which keeps _workRoutine pointing at the
            // routine currently running.
            if (_pendingDownloads.Count > 0)
            {
                this._workRoutine = StartCoroutine(Work());
            }
            else
            {
                this._workRoutine = null;
            }
        }

        /// <summary>
        /// Cancels in-flight transfers before stopping the coroutine. Stopping alone would leave
        /// the underlying request running. The failed-URL set is not cleared.
        /// </summary>
        public void Reset()
        {
            // Cancel any ongoing downloads
            foreach (var pendingDownload in _pendingDownloads)
            {
                pendingDownload.Cancel();
            }

            // Stop any active work
            if (_workRoutine != null)
            {
                StopCoroutine(_workRoutine);
                _workRoutine = null;
            }

            // Delete all pending downloads without processing.
            _pendingDownloads.Clear();
        }

        #region Pending Download
        /// <summary>
        /// One queued URL plus its retry state. _currentStrategyCounter is the attempt index, and
        /// its bits choose which strategies are applied.
        /// </summary>
        private class PendingDownload
        {
            readonly string _destinationPath;
            FileDownload _fileDownload;
            private bool _wasSuccessful;

            public readonly string url;
            private const float TIMEOUT = 25f;

            private int _currentStrategyCounter = -1;
            private string _currentStrategyForTracking = string.Empty;

            public PendingDownload(string url, string destinationPath)
            {
                this.url = url;
                _destinationPath = destinationPath;
            }

            /// <summary>
            /// Each enabled flag doubles the count, so it equals 2 to the power of the number of
            /// enabled flags, covering every on/off combination. With all four enabled it is 16,
            /// and with none it is 1.
            /// </summary>
            private int CalculateStrategyCount()
            {
                var flags = FeatureFlagsContainer.Instance;

                var strategyCounter = 1;

                if (flags.cdnUseFallback)
                {
                    strategyCounter *= 2;
                }
                if (flags.cdnUseCacheBreaker)
                {
                    strategyCounter *= 2;
                }
                if (flags.cdnUseLongTimeout)
                {
                    strategyCounter *= 2;
                }
                if (flags.cdnUseWebRequest)
                {
                    strategyCounter *= 2;
                }
                return strategyCounter;
            }

            /// <summary>
            /// Maps the attempt counter's low bits onto the enabled flags in fixed order: cache
            /// breaker, fallback host, long timeout, web request. Because of the short-circuit
            /// &amp;&amp;, a bit is consumed only for an enabled flag. With all four enabled,
            /// counter 5 (binary 0101) gives cache breaker and long timeout. With only fallback and
            /// web request enabled, counter 1 gives fallback only.
            /// </summary>
            private FileDownload CreateFileDownloadForCurrentStrategy(out string strategyUsed)
            {
                var flags = FeatureFlagsContainer.Instance;
                string url = this.url;
                float subTimeout = TIMEOUT;

                var downloadSettings = CDNService.CheckedGetCDNDownloadSettings();
                var bitStreamConsumer = new IntToBoolStreamConsumer(_currentStrategyCounter);

                var sb = new StringBuilder();


                if (flags.cdnUseCacheBreaker && bitStreamConsumer.ConsumeBitAndReturn())
                {
                    // The suffix is only appended to URLs without a query string, but the strategy
                    // bit is consumed either way.
                    if (!this.url.Contains("?"))
                    {
                        var cacheBreakerSuffix = downloadSettings.cacheBreakerSuffix;
                        url += cacheBreakerSuffix;
                        sb.Append("cb ");
                    }
                }

                if (flags.cdnUseFallback && bitStreamConsumer.ConsumeBitAndReturn())
                {
                    var cdn = CDNService.Instance;
                    // Built from the original URL, so it replaces any cache-breaker suffix added
                    // above. The "cb " tag remains in the tracking string.
                    var fallbackUrl = cdn.ConvertToFallbackUrl(this.url);
                    url = fallbackUrl;
                    sb.Append("fallbackcdn ");
                }

                if (flags.cdnUseLongTimeout && bitStreamConsumer.ConsumeBitAndReturn())
                {
                    subTimeout = downloadSettings.longTimeoutSeconds;
                    sb.Append("longto ");
                }

                // WWW is the default transport, and the web-request bit swaps it out.
                FileDownload fd = new FileDownloadUsingWWW(url, subTimeout);

                if (flags.cdnUseWebRequest && bitStreamConsumer.ConsumeBitAndReturn())
                {
                    fd = new FileDownloadUsingUnityWebRequest(url, subTimeout);
                    sb.Append("uwr ");
                }

                strategyUsed = sb.ToString();
                return fd;
            }

            public IEnumerator StartAndAwait(MonoBehaviour coroutineRunner)
            {
                // Reset for every attempt so an earlier attempt's result never carries over.
                _wasSuccessful = false;

                // The first attempt runs with counter 0, which applies no strategy.
                _currentStrategyCounter++;

                _fileDownload = CreateFileDownloadForCurrentStrategy(out _currentStrategyForTracking);
                yield return coroutineRunner.StartCoroutine(_fileDownload.StartAndAwait());

                // Attempt to ensure directory exists and save the bytes to disk
                if (_fileDownload.Result == FileDownload.DownloadResult.Success)
                {
                    try
                    {
                        byte[] bytes = _fileDownload.Bytes;

                        string destinationDirectory = System.IO.Path.GetDirectoryName(_destinationPath);
                        // Creates every missing folder in the path and does nothing if it already
                        // exists.
                        System.IO.Directory.CreateDirectory(destinationDirectory);

                        SBFileWrapper.WriteAllBytes(_destinationPath, bytes);

                        // Set only after the write succeeds, so a write error counts as a failed
                        // attempt and triggers the next strategy.
                        _wasSuccessful = true;

                        TrackFileDownload();
                    }
                    catch (System.Exception e)
                    {
                        SBDebug.LogError(e, "Error downloading " + _fileDownload.url);
                        TrackOtherError("Write error", e.GetType().ToString() + " " + e.Message);
                    }

                    // Wait a bit if the download was actually successful
                    yield return new WaitForSecondsRealtime(0.5f);
                }
                else
                {
                    TrackFileDownload();

                    // wait a bit longer if the download failed
                    yield return new WaitForSecondsRealtime(1f);
                }
            }

            public bool HasFallback()
            {
                // Compares the attempt just made with the strategy count. This is evaluated after
                // each attempt, so a flag change mid-session changes how many retries remain.
                return _currentStrategyCounter < CalculateStrategyCount();
            }

            public bool WasSuccessful()
            {
                return _wasSuccessful;
            }

            public float GetProgress()
            {
                if (_fileDownload != null)
                {
                    return _fileDownload.GetProgress();
                }
                return 0;
            }

            public void Cancel()
            {
                if (_fileDownload != null)
                {
                    _fileDownload.Cancel();
                }
            }

            public void TrackOtherError(string errorType, string errorMessage)
            {
                TrackFileDownloadInternal(errorType, errorMessage);
            }

            public void TrackFileDownload()
            {
                TrackFileDownloadInternal();
            }

            /// <summary>
            /// Requires the statistics flag, a tracking service and at least one started attempt.
            /// Otherwise nothing is sent.
            /// </summary>
            private void TrackFileDownloadInternal(string resultTypeOverride = null, string errorMessageOverride = null)
            {
                var flags = FeatureFlagsContainer.Instance;
                if (!flags.cdnStatisticsTracking)
                {
                    return;
                }

                ITrackingService trackingService = CheckedGetTrackingService();
                if (trackingService == null)
                {
                    return;
                }

                if (_fileDownload == null) { return; }

                var resultType = _fileDownload.Result;

                if (resultType == FileDownload.DownloadResult.Timeout ||
                    resultType == FileDownload.DownloadResult.Fail)
                {
                    // Only track once per session
                    if (_trackedAsFailOrTimeoutThisSessionURLs.Contains(this.url))
                    {
                        return;
                    }

                    _trackedAsFailOrTimeoutThisSessionURLs.Add(this.url);
                }



                var duration = _fileDownload.GetDuration();
                var clampedProgress = _fileDownload.GetProgress();

                var payload = new Dictionary<string, object>(System.StringComparer.Ordinal);

                string finalResultType = resultType.ToString();
                if (resultTypeOverride != null)
                {
                    finalResultType = resultTypeOverride;
                }
                
                var actualError = _fileDownload.LastError;
                if (errorMessageOverride != null)
                {
                    actualError = errorMessageOverride;
                }

                payload["url"] = _fileDownload.url;
                payload["evt"] = finalResultType;
                // Converts seconds to milliseconds, so 1.2345 s is sent as 1235.
                payload["dur"] = Mathf.RoundToInt(duration* 1000);
                payload["progress"] = clampedProgress;
                payload["err"] = actualError;

                payload["strat_c"] = _currentStrategyCounter;
                payload["strat"] = _currentStrategyForTracking;

                trackingService.TrackCDNStatistics(payload);
            }

            /// <summary>
            /// Static, so it is shared by every PendingDownload and every DownloadService instance
            /// and survives Reset.
            /// </summary>
            private static readonly HashSet<string> _trackedAsFailOrTimeoutThisSessionURLs = new HashSet<string>();

            private class IntToBoolStreamConsumer
            {
                private readonly int number;
                private int position;

                public IntToBoolStreamConsumer(int number)
                {
                    this.number = number;
                }

                /// <summary>
                /// Retrieves the bit value after shifting our internal pointer by one.
                /// </summary>
                public bool ConsumeBitAndReturn()
                {
                    // Reads bit position of number. Position wraps at 32, so the 33rd read returns
                    // bit 0 again.
                    var flag = (number & (1 << position)) != 0;
                    position += 1;
                    position %= 32;
                    return flag;
                }
            }

            /// <summary>
            /// Returns null when no services holder or tracking service exists, and callers skip
            /// tracking in that case.
            /// </summary>
            private static ITrackingService CheckedGetTrackingService()
            {
                ITrackingService service = null;

                ApplicationServicesHolder servicesHolder = ApplicationServicesHolder.FindInstance();
                if (servicesHolder != null)
                {
                    ITrackingService trackingService = servicesHolder.TrackingService;
                    if (trackingService != null)
                    {
                        service = trackingService;
                    }
                }

                return service;
            }
        } // Pending Download
        #endregion
    }
}
