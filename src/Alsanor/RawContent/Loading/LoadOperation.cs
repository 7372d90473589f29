/*
 * Builds an instance of T from a content manifest: Start fills the object's plain values from a
 * JSON entry, then runs the Load coroutine on a coroutine host to fill its asset fields one at a
 * time. Each asset field is loaded through the module registered for that field's type, and the
 * result is written into the object by reflection. Result and IsDone are set only after every
 * field succeeds. Any failure goes through MarkError, which stops the work and ends waiting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.RawContent.CoroutinesHost;
using Alsanor.RawContent.Listing;

namespace Alsanor.RawContent.Loading
{
    public class LoadOperation<T> : IDynamicLoadOperation, ILoadOperation<T>
        where T : ILoadable, new()
    {
        /// <summary>
        /// Makes Start run only once, so repeated calls cannot start a second Load coroutine.
        /// </summary>
        bool _isStarted;
        readonly ICoroutinesHost _coroutinesHost;

        readonly Type _type;
        readonly string _baseUrl;
        readonly IManifest _manifest;
        readonly string _relativeUri;
        readonly Dictionary<Type, BaseAssetLoadModule> _assetLoadModules;

        /// <summary>
        /// The object being filled in; it is exposed through Result only when loading succeeds.
        /// </summary>
        T _result;

        public T Result { get; private set; }

        public bool IsDone { get; private set; }
        public bool IsError { get; private set; }
        public string LastError { get; private set; }

        public object UntypedResult
        {
            get
            {
                return Result;
            }
        }

        public LoadOperation(string baseUrl, IManifest manifest, string relativeUri,
                             Dictionary<Type, BaseAssetLoadModule> assetLoadModules, 
                             ICoroutinesHost coroutinesHost)
        {
            _coroutinesHost = coroutinesHost;
            // A null host falls back to the shared singleton host.
            if (_coroutinesHost == null) 
            {
                _coroutinesHost = RawContentCoroutinesHost.Instance;
            }

            _baseUrl = baseUrl;
            _manifest = manifest;
            _relativeUri = relativeUri;
            _assetLoadModules = assetLoadModules;
            _type = typeof(T);
        }

        public void Start()
        {
            if (_isStarted) 
            {
                return;
            }
            _isStarted = true;
            var info = Reflector.ReflectClass(_type);
            // Example: _relativeUri "items/sword" and class uri "stats" read the JSON stored under
            // "items/sword/stats".
            if (!string.IsNullOrEmpty(info.RelativeUri))
            {
                var relativeUri = _relativeUri + "/" + info.RelativeUri;
                var json = _manifest.GetValueJson(relativeUri);
                if (!string.IsNullOrEmpty(json))
                {
                    try 
                    {
                        _result = JsonUtility.FromJson<T>(json);
                    }
                    catch (Exception e) 
                    {
                        MarkError("Could not parse values json: " + relativeUri + " Exception: " + e);
                    }
                }
                else
                {
                    MarkError("Could not find values json: " + relativeUri);
                }
            }
            else
            {
                // With no class-level uri there are no JSON values, so loading starts from a
                // default instance.
                _result = new T();
            }

            // A missing or unparsable JSON entry has already marked the error, so no assets are
            // loaded.
            if (!IsError) 
            {
                _coroutinesHost.StartCoroutine(Load());
            }
        }

        IEnumerator Load()
        {
            var reflected = Reflector.ReflectFields(_type);
            foreach (var info in reflected)
            {
                var relativeUri = _relativeUri + "/" + info.RelativeUri;
                var url = _manifest.GetAssetUrl(relativeUri);
                // Example: base "root" and manifest url "a.png" give "root/a.png"; an empty base
                // leaves the manifest url unchanged.
                if (!string.IsNullOrEmpty(_baseUrl) && !string.IsNullOrEmpty(url))
                {
                    url = _baseUrl + "/" + url;
                }

                if (!string.IsNullOrEmpty(url))
                {
                    var assetType = info.FieldInfo.FieldType;
                    BaseAssetLoadModule loadModule;
                    // A field whose type has no registered module is skipped and keeps its JSON or
                    // default value.
                    if (_assetLoadModules.TryGetValue(assetType, out loadModule))
                    {
                        var loadOperation = loadModule.CreateLoadOperation(url);
                        // Waiting here makes asset loads run one after another, in the order
                        // ReflectFields returns the fields.
                        yield return loadOperation.Await();
                        if (loadOperation.IsError) 
                        {
                            MarkError("LoadOperation failed: " + relativeUri + " Ex: " +
                                      loadOperation.LastError);
                            yield break;
                        }

                        var result = loadOperation.UntypedResult;
                        // A null result leaves the field's existing value in place.
                        if (result != null)
                        {
                            info.FieldInfo.SetValue(_result, result);
                        }
                    }
                }
                else
                {
                    // Any field whose asset url cannot be resolved fails the whole operation.
                    MarkError("Could not resolve asset uri: " + relativeUri);
                    yield break;
                }
            }
            Result = _result;
            IsDone = true;
        }

        public IEnumerator Await()
        {
            // Ends on success or error, because MarkError also sets IsDone, but only after Start
            // has been called.
            while (!IsDone)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Result is not assigned here, so after an error it stays at its default.
        /// </summary>
        void MarkError(string error)
        {
            IsDone = true;
            IsError = true;
            LastError = error;
        }

        public override string ToString()
        {
            return "LoadOperation<" + typeof(T) + "> " + _baseUrl + " " + _relativeUri;
        }
    }
}
