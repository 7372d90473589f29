using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests that drive the engine share its static state (player loop, scenes, PlayerPrefs), so they run one at a time
    /// with PlayerPrefs and persistentDataPath in a temp folder of their own.
    /// </summary>
    [CollectionDefinition("engine", DisableParallelization = true)]
    public class EngineCollection
    {
        /// <summary>The content server setting (GAME_CDN_URL) the run began with; LaunchTests.CleanUp puts it back.</summary>
        internal static string CdnUrlAtStart;

        [ModuleInitializer]
        internal static void KeepCdnUrlAtStart()
        {
            CdnUrlAtStart = Environment.GetEnvironmentVariable("GAME_CDN_URL");
        }

        [ModuleInitializer]
        internal static void UseTempPersistentDataPath()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        }
    }
}
