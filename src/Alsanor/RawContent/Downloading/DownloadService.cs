/*
 * Downloads files one at a time in queue order on the shared coroutine host. Each body is checked
 * against an MD5 hash that must appear in the file's URL, and a matching body is written into that
 * download's storage under the URL. One work coroutine handles the head of the queue and removes
 * it only after the attempt ends, then starts a new work coroutine while entries remain. A failed
 * entry that still has an untried URL goes to the back of the queue, so other files get their turn
 * before it is retried.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Networking;
using Alsanor.RawContent.CoroutinesHost;
using Alsanor.RawContent.Storage;

using Debug = UnityEngine.Debug;

namespace Alsanor.RawContent.Downloading
{
    public class DownloadService : IDownloadService
    {
        private readonly ICoroutinesHost _coroutinesHost;

        private readonly Queue<PendingDownload> _pendingDownloads =
            new Queue<PendingDownload>();

        /// <summary>
        /// Null whenever no work coroutine is running; StartWorkRoutine uses this to keep at most
        /// one active, and IsIdle reads it.
        /// </summary>
        private Coroutine _workRoutine;

        public DownloadService(ICoroutinesHost coroutinesHost)
        {
            _coroutinesHost = coroutinesHost;
            // A null host is replaced by the shared persistent host.
            if (_coroutinesHost == null)
                _coroutinesHost = CoroutinesHost.RawContentCoroutinesHost.Instance;
        }

        /// <summary>
        /// Linear scan by exact URL over the queued entries, including the one in progress.
        /// </summary>
        private PendingDownload FindPendingDownloadByUrl(string url)
        {
            foreach (var pendingDownload in _pendingDownloads)
                if (pendingDownload.Url == url)
                    return pendingDownload;
            return null;
        }

        public bool IsIdle() => _workRoutine == null;

        public bool IsDownloadScheduled(string url) => FindPendingDownloadByUrl(url) != null;

        public float GetProgressForDownload(string url)
        {
            var pendingDownload = FindPendingDownloadByUrl(url);
            if (pendingDownload != null)
                return pendingDownload.GetProgress();
            // URLs that are not queued, including ones that finished or were dropped, report 0.
            return 0f;
        }

        public void DownloadFile(string url, IDownloadStorage storage, string[] fallbackUrls)
        {
            var alreadyExists = FindPendingDownloadByUrl(url);
            // A URL that is already queued is ignored, even if the storage or fallbacks passed now
            // differ.
            if (alreadyExists != null)
                return;

            _pendingDownloads.Enqueue(new PendingDownload(url, storage, fallbackUrls));
            StartWorkRoutine();
        }

        public void StopAllDownloads()
        {
            _pendingDownloads.Clear();

            if (_workRoutine != null)
            {
                _coroutinesHost.StopCoroutine(_workRoutine);
                _workRoutine = null;
            }
        }

        private void StartWorkRoutine()
        {
            if (_workRoutine != null) return;
            _workRoutine = _coroutinesHost.StartCoroutine(Work());
        }

        private IEnumerator Work()
        {
            if (_pendingDownloads.Count == 0)
            {
                _workRoutine = null;
                yield break;
            }

            var pendingDownload = _pendingDownloads.Peek();
            yield return pendingDownload.StartAndAwait();
            // The entry is dequeued after the await rather than before, so it stays visible to
            // IsDownloadScheduled and GetProgressForDownload while it runs. New entries only join
            // at the tail, so the head is still this entry.
            _pendingDownloads.Dequeue();

            // A failure with no untried URL left is dropped from the queue here.
            if (!pendingDownload.WasSuccessful() && pendingDownload.HasFallback())
            {
                _pendingDownloads.Enqueue(pendingDownload);
            }

            if (_pendingDownloads.Count > 0)
            {
                // Each entry runs in a fresh coroutine, and _workRoutine points at it so
                // StopAllDownloads stops the current one.
                _workRoutine = _coroutinesHost.StartCoroutine(Work());
            }
            else
            {
                _workRoutine = null;
            }
        }

        private class PendingDownload
        {
            public readonly string Url;
            private readonly IDownloadStorage _destinationStorage;
            private readonly string[] _fallbackUrls;

            /// <summary>
            /// Starts at -1 so the first StartAndAwait moves it to 0, the main URL. A value k above
            /// 0 selects fallback entry k - 1.
            /// </summary>
            private int _currentStrategyIndex;
            private UnityWebRequest _fileDownload;
            private bool _wasSuccessful;

            public PendingDownload(string url, IDownloadStorage destinationStorage, string[] fallbackUrls)
            {
                Url = url;
                _destinationStorage = destinationStorage;
                _fallbackUrls = fallbackUrls;
                _currentStrategyIndex = -1;
            }

            /// <summary>
            /// After the attempt at index k, another follows only if k is below the fallback count,
            /// so a download gets one try at its main URL plus one per fallback. With two
            /// fallbacks, attempts use indices 0, 1 and 2, and after 2 the entry is dropped.
            /// </summary>
            public bool HasFallback() { return _fallbackUrls != null && _currentStrategyIndex < _fallbackUrls.Length; }

            [CanBeNull]
            private UnityWebRequest CreateFileDownloadForCurrentStrategy()
            {
                // Strategy: main url
                var usingUrl = Url;
                if (_currentStrategyIndex > 0)
                {
                    // fallbacks start at 1, main url is at zero
                    if (_fallbackUrls == null || (_currentStrategyIndex - 1) >= _fallbackUrls.Length)
                    {
                        // Work only retries while HasFallback holds, which keeps the index in
                        // range on that path.
                        RCLogger.LogWarning("Out of bounds on fallback url for " + Url);
                    }
                    else
                    {
                        usingUrl = _fallbackUrls[_currentStrategyIndex - 1];
                    }
                    // Strategy: other urls
                }

                try
                {
                    var webRequest = UnityWebRequest.Get(usingUrl);
                    return webRequest;
                }
                catch (System.Exception ex)
                {
                    // A request that cannot be created is logged and returns null, which
                    // StartAndAwait ends on as a failed attempt.
                    RCLogger.LogException(ex);
                    return null;
                }
            }

            public IEnumerator StartAndAwait()
            {
                // Reset first so that a retry does not report an earlier attempt's result.
                _wasSuccessful = false;

                _currentStrategyIndex++;

                _fileDownload = CreateFileDownloadForCurrentStrategy();
                if (_fileDownload == null) yield break;


                yield return _fileDownload.Send();

                if (!_fileDownload.isNetworkError && !_fileDownload.isHttpError)
                {
                    try
                    {
                        var downloadedBytes = _fileDownload.downloadHandler.data;
                        var md5Hash = RawContentHelpers.GetMd5Hash(downloadedBytes);

                        // The body is accepted only if its MD5 hash text appears somewhere in the
                        // main URL. Otherwise nothing is written and the attempt counts as failed.
                        if (!Url.Contains(md5Hash))
                        {
                            RCLogger.LogWarning("MD5 did not match for " + Url + ", was " + md5Hash);
                        }
                        else
                        {
                            // Stored under the main URL whichever URL served the body, so every
                            // attempt fills the same storage entry.
                            _destinationStorage.WriteFile(Url, downloadedBytes);
                            _wasSuccessful = true;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Errors while reading, hashing or writing are logged and leave the
                        // attempt marked failed.
                        RCLogger.LogError(ex);
                    }

                    // Short realtime pause after each completed request before the next queued
                    // download starts.
                    yield return new WaitForSecondsRealtime(0.5f);
                }
                else
                {
                    // A failed request waits 1 second, plus 5 more when the device reports no
                    // internet reachability, which slows retries while offline.
                    yield return new WaitForSecondsRealtime(1f);

                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        yield return new WaitForSecondsRealtime(5f);
                    }
                }
            }

            public bool WasSuccessful() { return _wasSuccessful; }

            public float GetProgress()
            {
                // Reports the latest request's progress, so after a failed attempt it keeps that
                // request's value until the next attempt creates a new one.
                if (_fileDownload != null)
                    return _fileDownload.downloadProgress;
                return 0f;
            }
        }
    }
}
