/*
 * Sets up and wraps a raw content loader. Bootstrap merges manifest URLs from a passed config with
 * those in a config asset stored in Resources, then starts DefaultRawLoader with the combined
 * list. The asset group queries and the asset load methods forward straight to DefaultRawLoader,
 * so Bootstrap has to run before them. A private logger sends the loader's warnings, errors and
 * exceptions to SBDebug and drops its plain log messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.RawContent;
using Alsanor.RawContent.DefaultWorkflow;

namespace fenlevio.application
{
        /// <summary>
        /// ScriptableObject wrapper that lets a RawContentConfig be stored as an asset and loaded
        /// through Resources.
        /// </summary>
        public class RawContentConfigWrapper : ScriptableObject
        {
                public RawContentConfig config = new RawContentConfig();
        }

        public class RawContentConstants
        {
                public const string EDITOR_SOURCE_FOLDER = "raw_content";
                /// <summary>
                /// Name of the wrapper asset that Bootstrap loads from Resources.
                /// </summary>
                public const string CONFIG_IN_RESOURCES = "RawContentConfig";
                public const string DEFAULT = "default";
                public const string HATS = "hats";
                public const string HATS_UI = "hats_ui";

                /// <summary>
                /// Goes two directories up from Application.dataPath and appends the raw_content
                /// folder. For example, X/Project/Assets goes to X/Project, then to X, and the
                /// result is X/raw_content.
                /// </summary>
                public static string GetEditorSourcePath()
                {
                        string dataPath = new System.IO.DirectoryInfo(Application.dataPath).Parent.Parent.FullName;
                        return System.IO.Path.Combine(dataPath, EDITOR_SOURCE_FOLDER);
                }
        }

        public class RawContentService : IRawContentService, IInjectable
        {
                public const string USE_EDITOR_PATH_TOGGLE_PREFS_KEY = "USE_EDITOR_PATH_TOGGLE_PREFS_KEY";

                /// <summary>
                /// Created on the first Bootstrap call and then kept, so later calls do not
                /// register another logger.
                /// </summary>
                private SBDebugLogger _logger;

                /// <summary>
                /// The wrapper asset named by CONFIG_IN_RESOURCES must be loadable from Resources,
                /// because its config is read with no null check.
                /// </summary>
                public void Bootstrap(RawContentConfig config)
                {
                        if (_logger == null)
                        {
                                _logger = new SBDebugLogger();
                                RCLogger.SetLogger(_logger);
                        }

                        // URLs from the passed config go in first, then those from the Resources
                        // asset. Distinct removes URLs that appear in both lists, so the loader
                        // sees each one once.
                        var masterManifestUrls = new List<string>();

                        masterManifestUrls.AddRange(config.masterManifestUrls);
                        var rawConfig = Resources.Load<RawContentConfigWrapper>(RawContentConstants.CONFIG_IN_RESOURCES);
                        masterManifestUrls.AddRange(rawConfig.config.masterManifestUrls);
                        masterManifestUrls = masterManifestUrls.Distinct().ToList();

                        DefaultRawLoader.Bootstrap(masterManifestUrls);
                }

                public ILoadOperation<T> LoadAsset<T>(string assetGroup, string path) where T : ILoadable, new()
                {
                        return DefaultRawLoader.LoadAsset<T>(assetGroup, path);
                }
                public bool IsAssetGroupReady(string assetGroup)
                {
                        return DefaultRawLoader.IsAssetGroupReady(assetGroup);
                }
                public float GetAssetGroupProgress(string assetGroup)
                {
                        return DefaultRawLoader.GetAssetGroupProgress(assetGroup);
                }
                public void RequestAssetGroup(string assetGroup)
                {
                        DefaultRawLoader.RequestAssetGroup(assetGroup);
                }

                /// <summary>
                /// Adapter between the loader's logging interface and SBDebug. Log is left empty,
                /// so informational messages are discarded. The other three methods forward the
                /// message text or the exception.
                /// </summary>
                private class SBDebugLogger : Alsanor.RawContent.ILogger
                {
                        public void Log(object message, UnityEngine.Object context = null)
                        {
                        }

                        public void LogWarning(object message, UnityEngine.Object context = null)
                        {
                                SBDebug.LogWarning(message.ToString());
                        }

                        public void LogError(object message, UnityEngine.Object context = null)
                        {
                                SBDebug.LogError(message.ToString());
                        }

                        public void LogException(Exception exception, UnityEngine.Object context = null)
                        {
                                SBDebug.LogException(exception);
                        }
                }
        }
}
