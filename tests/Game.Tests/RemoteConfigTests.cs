using System;
using System.IO;
using System.Reflection;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The balancing fetched at launch, and the feature flags built from it and from their overrides.</summary>
    [Collection("engine")]
    public class RemoteConfigTests : IDisposable
    {
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_CONFIG_URL", null);
            LaunchTests.CleanUp();
            // A new run reads the debug options afresh from the (now empty) PlayerPrefs.
            typeof(DebugOptions).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        [Fact]
        public void FetchedConfigReplacesTheBundledOneABrokenOneIsRefusedAndOverridesBeatTheConfig()
        {
            Dispose();
            // The config server's balancing: the bundled one with the coffee rush switched the other way.
            var served = Path.Combine(Path.GetTempPath(), "served-balancing-" + Guid.NewGuid().ToString("N") + ".json");
            var balancing = JObject.Parse(Resources.Load<TextAsset>("Config/balancing").text);
            bool on = !(bool)balancing["FeatureFlagsConfig"]["coffeeRush"];
            balancing["FeatureFlagsConfig"]["coffeeRush"] = on;
            File.WriteAllText(served, balancing.ToString());
            Environment.SetEnvironmentVariable("GAME_CONFIG_URL", new Uri(served).AbsoluteUri);
            try
            {
                // Never fetched before: the launch waits for the fetch and switches to it.
                var app = LaunchTests.Launch("Gameplay");
                var config = app.injector.GetInstance<ConfigService>();
                var flags = app.injector.GetInstance<FeatureFlags>();
                Assert.Equal(on, config.GetConfig<FeatureFlagsConfig>().coffeeRush);
                Assert.Equal(on, flags.coffeeRush);

                // A broken balancing is refused: nothing pending, and the next run still starts from the last good one.
                File.WriteAllText(served, "{\"FeatureFlagsConfig\": {");
                config.FetchConfigs();
                Assert.True(PlayerLoop.RunUntil(() => !config.IsFetching(), 10));
                config.SwitchToPendingConfigs();
                Assert.Equal(on, config.GetConfig<FeatureFlagsConfig>().coffeeRush);
                var nextRun = new ConfigService();
                nextRun.Init();
                Assert.Equal(on, nextRun.GetConfig<FeatureFlagsConfig>().coffeeRush);

                // A debug override beats the config.
                DebugOptions.SetFeatureFlagOverride("coffeeRush", on ? DebugOptionOverrideValue.ForceDisabled : DebugOptionOverrideValue.ForceEnabled);
                Assert.Equal(!on, flags.coffeeRush);

                // The server's OverrideFeatureFlag command, consumed from the command bucket, turns quests off and is kept.
                Assert.True(flags.quests);
                var command = new SbsCommandData { id = "1", name = "OverrideFeatureFlag", argument = "{\"feature_flag\":\"quests\",\"override_value\":-1}" };
                app.injector.GetInstance<CommandBucketModel>().commands.commands.Add(command);
                app.injector.GetInstance<CommandFactory>().Get<ConsumeCommandBucketCommand>().Execute();
                Assert.True(command.success);
                Assert.False(flags.quests);
                typeof(DebugOptions).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                flags.UpdateValues();
                Assert.False(flags.quests);
                Assert.Equal(!on, flags.coffeeRush);
            }
            finally
            {
                File.Delete(served);
            }
        }
    }
}
