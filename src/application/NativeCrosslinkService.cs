/*
 * Downloads a JSON manifest of native crosslinks and keeps one loaded crosslink per type (quit
 * screen, fly-in, out of lives). Init starts the manifest download. Once the service is Ready,
 * RefreshNativeCrosslink asks that type's module to pick a random entry that matches the current
 * keywords and to download its images. GetCurrentNativeCrosslink returns what has loaded so far.
 * Changing the manifest URL or the keyword set discards every module's current crosslink, so the
 * next refresh picks again under the new rules. All loading runs as coroutines on this
 * MonoBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Shape of the manifest as read by JsonUtility: one entry list per crosslink type, using these
    /// field names as the JSON keys.
    /// </summary>
    [Serializable]
    public class NativeCrosslinksConfig
    {
        [Serializable]
        public class NativeCrosslinkEntry
        {
            public string id;
            public string imageUrl;
            public string interstitialImageUrl;
            public string linkUrl;
            public List<string> requiredKeywords = new List<string>();
            public List<string> exclusionaryKeywords = new List<string>();

            /// <summary>
            /// Built lazily from the lists on first request and reused after that, so later edits
            /// to requiredKeywords or exclusionaryKeywords are not reflected in them.
            /// </summary>
            private HashSet<string> _requiredKeywordsInternal;
            private HashSet<string> _exclusionaryKeywordsInternal;

            public HashSet<string> GetRequiredKeywordsHashSet()
            {
                if (_requiredKeywordsInternal == null)
                {
                    _requiredKeywordsInternal = new HashSet<string>(requiredKeywords);
                }
                return _requiredKeywordsInternal;
            }

            public HashSet<string> GetExclusionaryKeywordsHashSet()
            {
                if (_exclusionaryKeywordsInternal == null)
                {
                    _exclusionaryKeywordsInternal = new HashSet<string>(exclusionaryKeywords);
                }
                return _exclusionaryKeywordsInternal;
            }
        }

        public List<NativeCrosslinkEntry> quitscreen = new List<NativeCrosslinkEntry>();
        public List<NativeCrosslinkEntry> flyin = new List<NativeCrosslinkEntry>();
        public List<NativeCrosslinkEntry> outoflives = new List<NativeCrosslinkEntry>();
    }

    public class NativeCrosslinkService : MonoBehaviour, INativeCrosslinkService, IInjectable
    {
        /// <summary>
        /// Refresh and Get only act in Ready. LoadingManifest also blocks Init from starting a
        /// second download.
        /// </summary>
        private enum State
        {
            Uninitialized,
            LoadingManifest,
            Ready
        }

        /// <summary>
        /// Per-type loader owned by the service. It holds at most one current crosslink and allows
        /// one download at a time, tracked by _isFetching. It starts its coroutines on the owning
        /// service.
        /// </summary>
        private class NativeCrosslinkModule
        {
            private readonly NativeCrosslinkType _type;
            private readonly NativeCrosslinkService _crosslinkService;

            private bool _isFetching;
            private NativeCrosslink _currentCrosslink;

            public NativeCrosslinkModule(NativeCrosslinkType type, NativeCrosslinkService crosslinkService)
            {
                _type = type;
                _crosslinkService = crosslinkService;
            }

            /// <summary>
            /// Request loading of a new native crosslink. If there is already a current crosslink
            /// and it has not been consumed, this does nothing.
            /// </summary>
            public void Refresh()
            {
                // Guards against starting a second LoadRoutine while one is still downloading
                // images.
                if (_isFetching)
                {
                    return;
                }
                if (HasUnconsumedNativeCrosslink())
                {
                    return;
                }

                // Returns the filtered list for this type. It is empty when nothing matches the
                // keywords, and in that case Refresh does nothing.
                List<NativeCrosslinksConfig.NativeCrosslinkEntry> nativeCrosslinkOptions = _crosslinkService.GetConfigEntriesForType(_type);
                if (nativeCrosslinkOptions.Count > 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, nativeCrosslinkOptions.Count);
                    var entryToLoad = nativeCrosslinkOptions[randomIndex];
                    // Re-picking the id already held, which can only be a consumed one here, ends
                    // this call without loading. Example: with entries [a, b], a consumed, and a
                    // drawn again, nothing loads until the next Refresh. After invalidation
                    // _currentCrosslink is null, so any pick loads.
                    if (_currentCrosslink != null && entryToLoad.id == _currentCrosslink.id)
                    {
                        return;
                    }
                    _crosslinkService.StartCoroutine(LoadRoutine(entryToLoad));
                }
            }

            private bool HasUnconsumedNativeCrosslink()
            {
                return _currentCrosslink != null && !_currentCrosslink.WasAlreadyConsumed();
            }

            public void InvalidateCurrentNativeCrosslink()
            {
                _currentCrosslink = null;
            }

            public NativeCrosslink GetCurrentNativeCrosslink()
            {
                return _currentCrosslink;
            }

            /// <summary>
            /// Downloads the regular image and then the interstitial image one after the other, and
            /// builds a crosslink from the results. A missing URL or a failed download leaves that
            /// sprite null. The crosslink replaces the current one only if it passes
            /// IsCrosslinkValid; otherwise the previous value stays.
            /// </summary>
            private IEnumerator LoadRoutine(NativeCrosslinksConfig.NativeCrosslinkEntry entryToLoad)
            {
                _isFetching = true;

                SBDebug.AddBreadcrumb("Loading native crosslink : " + entryToLoad.id + " | " + entryToLoad.imageUrl);

                Sprite image = null;

                if (!string.IsNullOrEmpty(entryToLoad.imageUrl))
                {
                    var imageFetchRequest = CreateImageFetchRequest(entryToLoad.imageUrl);
                    if (imageFetchRequest != null)
                    {
                        using (imageFetchRequest)
                        {
                            // The using block disposes the request once the response is parsed.
                            yield return imageFetchRequest.Send();
                            image = ParseSpriteFromWebRequest(imageFetchRequest);
                        }
                    }
                }

                Sprite interstitialImage = null;

                if (!string.IsNullOrEmpty(entryToLoad.interstitialImageUrl))
                {
                    var interstitialImageFetchRequest = CreateImageFetchRequest(entryToLoad.interstitialImageUrl);
                    if (interstitialImageFetchRequest != null)
                    {
                        using (interstitialImageFetchRequest)
                        {
                            yield return interstitialImageFetchRequest.Send();
                            interstitialImage = ParseSpriteFromWebRequest(interstitialImageFetchRequest);
                        }
                    }
                }

                var crosslink = new NativeCrosslink(entryToLoad.id, _type, entryToLoad.linkUrl, image, interstitialImage);

                if (IsCrosslinkValid(crosslink))
                {
                    _currentCrosslink = crosslink;
                }

                _isFetching = false;
            }

            /// <summary>
            /// Returns null instead of throwing when the request cannot be created, for example
            /// because of a malformed URL, and LoadRoutine then skips that image.
            /// </summary>
            private static UnityWebRequest CreateImageFetchRequest(string imageUrl)
            {
                try
                {
                    var webRequest = UnityWebRequest.Get(imageUrl);
                    webRequest.SetRequestHeader("Accept", "image/*");
                    return webRequest;
                }
                catch (Exception e)
                {
                    SBDebug.LogException(e);
                    return null;
                }
            }

            /// <summary>
            /// Returns null on a network or HTTP error and on any exception while decoding; the
            /// exception is logged.
            /// </summary>
            private static Sprite ParseSpriteFromWebRequest(UnityWebRequest www)
            {
                try
                {
                    if (!www.isNetworkError && !www.isHttpError)
                    {
                        var imageData = www.downloadHandler.data;

                        Texture2D tex = new Texture2D(0, 0, TextureFormat.RGBA32, false);
                        // LoadImage resizes the 0x0 texture to the decoded image's size. Passing
                        // true as the second argument releases the CPU-side pixel copy after
                        // upload.
                        tex.LoadImage(imageData, true);

                        if (tex != null)
                        {
                            // The pivot is normalized, so this is the centre of the image.
                            Rect rect = new Rect(0.0f, 0.0f, tex.width, tex.height);
                            Vector2 pivot = new Vector2(0.5f, 0.5f);
                            var sprite = Sprite.Create(tex, rect, pivot);
                            return sprite;
                        }
                    }
                }
                catch (Exception e)
                {
                    SBDebug.LogException(e);
                }

                return null;
            }

            /// <summary>
            /// Example: an OutOfLives crosslink with a link and no images is valid, a QuitScreen
            /// one needs the regular image, and a FlyIn one needs both images.
            /// </summary>
            private static bool IsCrosslinkValid(NativeCrosslink nativeCrosslink)
            {
                // link url must not be null or empty
                if (string.IsNullOrEmpty(nativeCrosslink.linkUrl)) return false;

                // image isn't required for OutOfLives
                if (nativeCrosslink.image == null && nativeCrosslink.type != NativeCrosslinkType.OutOfLives) return false;

                // FlyIn must have an interstitial image
                if (nativeCrosslink.type == NativeCrosslinkType.FlyIn && nativeCrosslink.interstitialImage == null) return false;

                return true;
            }
        }

        /// <summary>
        /// Starts as Uninitialized, the enum's default.
        /// </summary>
        private State _state;
        private NativeCrosslinksConfig _nativeCrosslinksConfig;
        private string _manifestUrl;

        /// <summary>
        /// Modules are created on demand per type by GetOrCreateModule, so invalidation only
        /// reaches types that have already been refreshed or queried.
        /// </summary>
        private readonly Dictionary<NativeCrosslinkType, NativeCrosslinkModule> _modules = new Dictionary<NativeCrosslinkType, NativeCrosslinkModule>();

        /// <summary>
        /// Current device keywords that entries are filtered against. It starts empty, so entries
        /// with required keywords match nothing until UpdateKeywords is called.
        /// </summary>
        private HashSet<string> _currentKeywords = new HashSet<string>();

        public void Init(string manifestUrl)
        {
            // Calling again with the same URL does nothing, even when the earlier load ended
            // Uninitialized.
            if (_manifestUrl == manifestUrl)
            {
                return;
            }

            _manifestUrl = manifestUrl;
            InvalidateCurrentNativeCrosslinks();

            // While a download is already running, only the URL is updated. The running routine
            // reads _manifestUrl again whenever it retries after an error.
            if (_state != State.LoadingManifest)
            {
                _state = State.LoadingManifest;
                StartCoroutine(LoadManifestRoutine());
            }
            else
            {
                SBDebug.LogWarning("Native Crosslinks manifest changed URL but already in state LoadingManifest");
            }
        }

        /// <summary>
        /// Each network or HTTP failure waits 5 real-time seconds, unaffected by time scale, and
        /// then starts a fresh copy of this routine, keeping the state at LoadingManifest. A
        /// 200–399 response with a non-empty body sets the config and moves to Ready; any other
        /// outcome falls back to Uninitialized.
        /// </summary>
        private IEnumerator LoadManifestRoutine()
        {
            // An empty URL is not fetched, and Uninitialized is set so a later Init with a real
            // URL can start a download.
            if (string.IsNullOrEmpty(_manifestUrl))
            {
                _state = State.Uninitialized;
                yield break;
            }

            UnityWebRequest www;
            try
            {
                www = UnityWebRequest.Get(_manifestUrl);
            }
            catch (Exception exception)
            {
                SBDebug.LogException(exception);
                yield break;
            }

            using (www)
            {
                yield return www.Send();
                if (www.isNetworkError || www.isHttpError)
                {
                    yield return new WaitForSecondsRealtime(5);
                    StartCoroutine(LoadManifestRoutine());
                    yield break;
                }

                try
                {
                    var responseCode = www.responseCode;
                    if (responseCode >= 200 && responseCode < 400)
                    {
                        string json = www.downloadHandler.text;
                        if (!string.IsNullOrEmpty(json))
                        {
                            // Parse failures are logged and leave the service Uninitialized.
                            _nativeCrosslinksConfig = JsonUtility.FromJson<NativeCrosslinksConfig>(json);
                            _state = State.Ready;
                        }
                        else
                        {
                            _state = State.Uninitialized;
                        }
                    }
                    else
                    {
                        _state = State.Uninitialized;
                    }
                }
                catch (Exception e)
                {
                    SBDebug.LogError(e, "Error parsing NativeCrosslinksConfig");
                    _state = State.Uninitialized;
                }
            }
        }

        /// <summary>
        /// Creates the module the first time a type is asked for, then returns the same instance on
        /// every later call.
        /// </summary>
        private NativeCrosslinkModule GetOrCreateModule(NativeCrosslinkType type)
        {
            if (!_modules.ContainsKey(type))
            {
                _modules[type] = new NativeCrosslinkModule(type, this);
            }

            return _modules[type];
        }

        /// <summary>
        /// Comparison ignores order and duplicates. Only a real change in the set discards the
        /// loaded crosslinks, so calling this repeatedly with the same keywords keeps them.
        /// </summary>
        public void UpdateKeywords(IEnumerable<string> keywords)
        {
            var keywordsHashSet = new HashSet<string>(keywords);
            if (!_currentKeywords.SetEquals(keywordsHashSet))
            {
                InvalidateCurrentNativeCrosslinks();
                _currentKeywords = keywordsHashSet;
            }
        }

        /// <summary>
        /// Ignored until the manifest is Ready, so a refresh made during loading is not queued.
        /// </summary>
        public void RefreshNativeCrosslink(NativeCrosslinkType type)
        {
            if (_state != State.Ready)
            {
                return;
            }
            GetOrCreateModule(type).Refresh();
        }

        /// <summary>
        /// Returns null before Ready, and also while a type's first load is still in progress or
        /// has produced no valid crosslink.
        /// </summary>
        public NativeCrosslink GetCurrentNativeCrosslink(NativeCrosslinkType type)
        {
            if (_state != State.Ready)
            {
                return null;
            }
            var result = GetOrCreateModule(type).GetCurrentNativeCrosslink();
            return result;
        }

        private void InvalidateCurrentNativeCrosslinks()
        {
            foreach (var module in _modules)
            {
                module.Value.InvalidateCurrentNativeCrosslink();
            }
        }

        /// <summary>
        /// Returns an empty list when the config is missing or the type is unsupported. Otherwise
        /// it returns the type's entry list filtered by the current keywords.
        /// </summary>
        private List<NativeCrosslinksConfig.NativeCrosslinkEntry> GetConfigEntriesForType(NativeCrosslinkType type)
        {
            var nativeCrosslinkOptions = new List<NativeCrosslinksConfig.NativeCrosslinkEntry>();

            if (_nativeCrosslinksConfig == null)
            {
                SBDebug.LogError("Accessing config before it's initialized");
            }
            else
            {
                switch (type)
                {
                    case NativeCrosslinkType.QuitScreen:
                        nativeCrosslinkOptions = _nativeCrosslinksConfig.quitscreen;
                        break;
                    case NativeCrosslinkType.FlyIn:
                        nativeCrosslinkOptions = _nativeCrosslinksConfig.flyin;
                        break;
                    case NativeCrosslinkType.OutOfLives:
                        nativeCrosslinkOptions = _nativeCrosslinksConfig.outoflives;
                        break;
                    default:
                        SBDebug.LogError("Unsupported native crosslink type " + type.ToString());
                        break;
                }

                // FindAll builds a new list, so the filtered result never shares its list with the
                // config.
                nativeCrosslinkOptions = FilterApplicableEntries(nativeCrosslinkOptions);
            }

            return nativeCrosslinkOptions;
        }

        /// <summary>
        /// An entry is kept only if all of its required keywords are present and none of its
        /// exclusionary keywords are. Example: with current keywords {A, B}, an entry that requires
        /// {A} and excludes {C} is kept, while one that excludes {B} is dropped. Empty keyword sets
        /// impose no condition.
        /// </summary>
        private List<NativeCrosslinksConfig.NativeCrosslinkEntry> FilterApplicableEntries(List<NativeCrosslinksConfig.NativeCrosslinkEntry> entries)
        {
            return entries.FindAll(e =>
            {
                var requiredKeywords = e.GetRequiredKeywordsHashSet();
                if (requiredKeywords.Count > 0)
                {
                    // one or more required keywords has no match with current keywords
                    if (!requiredKeywords.IsSubsetOf(_currentKeywords))
                    {
                        return false;
                    }
                }

                var exclusionaryKeywords = e.GetExclusionaryKeywordsHashSet();
                if (exclusionaryKeywords.Count > 0)
                {
                    // one or more exclusionary keywords matches with current keywords
                    if (exclusionaryKeywords.Overlaps(_currentKeywords))
                    {
                        return false;
                    }
                }

                return true;
            });
        }
    }
}
