/*
 * Runs gameplay startup as one coroutine. It loads the level config, patches the start parameters,
 * runs setup steps that read those parameters, loads engines and builds the level, then announces
 * the context as loaded and starts play. Each asynchronous step is yielded, so the next one begins
 * only after it finishes. The config loaded by LoadLevelConfigCommand is handed to every later
 * step that needs it.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using Conditional = System.Diagnostics.ConditionalAttribute;

namespace fenlevio.gameplay {
  public class GameplayStartupCommand : BaseAsyncCommand {
    [Inject] protected ApplicationSignals _applicationSignals;
    [Inject] protected FeatureFlags _featureFlags;

    /// <summary>
    /// Returning the coroutine lets callers yield on the whole startup; trackPerformanceCommand may
    /// be null.
    /// </summary>
    public Coroutine ExecuteAsync(GameplayStartParameters data, TrackPerformanceCommand trackPerformanceCommand) {
      return StartCoroutine(Run(data, trackPerformanceCommand));
    }

    private IEnumerator Run(GameplayStartParameters data, TrackPerformanceCommand trackPerformanceCommand) {
      var overrides = data.overrides;

      var loadConfigCommand = _commandFactory.Get<LoadLevelConfigCommand>();
      yield return loadConfigCommand.ExecuteAsync(data);

      // The result is read only after the yield above, because LoadLevelConfigCommand sets it at
      // the end of its coroutine.
      var config = loadConfigCommand.result;

      // The replacement must happen before SetupLevelCommand, which passes data.resourceRewards on
      // to AssignColorsToGroupsCommand.
      if (overrides.resourceRewards != null) {
        data.resourceRewards = overrides.resourceRewards;
        SBDebug.AddBreadcrumb("Patching resource rewards.");
      }

      if (_featureFlags.levelRangeOverrides) {
        // Additive tier overrides are applied to the loaded level properties only while the
        // levelRangeOverrides flag is on.
        _commandFactory.Get<ApplyAdditiveLevelTierOverridesCommand>().Execute(config.GetLevelConfigProperties(), data.additiveOverrides);
      }

      _commandFactory.Get<InitializeTimedRewardsGameplaySnapshotModelCommand>().Execute(data);
      _commandFactory.Get<SetCoffeeRushAtRiskCommand>().Execute(data);
      _commandFactory.Get<ShapshotQuestProgressBeforeLevelCommand>().Execute();

      yield return _commandFactory.Get<LoadGameplayEnginesCommand>().ExecuteAsync(config);

      yield return _commandFactory.Get<SetupLevelCommand>().ExecuteAsync(data, config);

      _commandFactory.Get<RefreshVideoAdsAndStatisticsForPowerUpCommand>().Execute(config);

      // Tracking stops once loading and setup are done, before the level start runs, so it
      // measures only the loading.
      if (trackPerformanceCommand != null) {
        trackPerformanceCommand.Stop();
      }

      // The context is reported as loaded before the level start, which then runs the intro and
      // hands over control.
      _applicationSignals.contextFinishedLoading.Dispatch("Gameplay");
      yield return _commandFactory.Get<StartLevelCommand>().ExecuteAsync(config);
    }

    [Conditional("SPIRIT_BUBBLES_CI")]
    private void CI_ProcessAutotestFeatureFlags(ILevelConfigByteDeserializer config) {
      var text = new StringReader(config.GetLevelConfigProperties().autoTestProgram);

      var line = text.ReadLine();
      while (line != null) {
        if (line.Equals(" ") || line.StartsWith("#")) {
          line = text.ReadLine();
        } else {
          var elements = line.Split(' ');
          if (elements[0].Equals("ENABLE_FEATURE_FLAG")) {
            var key = elements[1];
            line = text.ReadLine();
          } else {
            break;
          }
        }
      }
    }
  }
}
