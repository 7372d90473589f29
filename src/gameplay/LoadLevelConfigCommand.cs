/*
 * Resolves which level to play, loads its config in one of three ways, patches its shot balancing
 * and exposes the deserializer through result. A level-name override may replace the requested
 * name. A JSON2-prefixed name carries a base64 JSON level that is parsed and serialized to bytes
 * in memory. A SEG-prefixed name loads segments through the content loader, and any other name
 * loads a stored config. Mirroring is then enabled when both the request and the feature flag
 * allow it.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;
using Alsanor.LitJSON;

namespace fenlevio.gameplay {
  public class LoadLevelConfigCommand : BaseAsyncCommand {

    [Inject] protected ContentService _contentService;
    [Inject] protected FeatureFlags _featureFlags;
    [Inject] protected ConfigService _configService;

    /// <summary>
    /// Null until Run finishes; callers must wait for the coroutine before reading it.
    /// </summary>
    public ILevelConfigByteDeserializer result;

    public const string JSON_PREFIX = "!!!JSON2:";
    public const string SEG_PREFIX = "!!!SEG:";

    public Coroutine ExecuteAsync(GameplayStartParameters data) {
      return StartCoroutine(Run(data));
    }

    private IEnumerator Run(GameplayStartParameters data) {
      var levelName = data.levelName;
      var overrides = data.overrides;
      if (overrides.levelName.isEnabled) {
        var newLevel = overrides.levelName.value;
        var logName = newLevel;
        if (newLevel.StartsWith(JSON_PREFIX)) {
          // Keeps the base64 payload out of the breadcrumb.
          logName = "JSON encoded level";
        }
        SBDebug.AddBreadcrumb($"Patching level {levelName} to {logName}");
        levelName = newLevel;
      }

      ILevelConfigByteDeserializer configDeserializer = null;

      if (levelName.StartsWith(JSON_PREFIX)) {
        // string.Replace removes every occurrence of the prefix, not only the leading one.
        var base64 = levelName.Replace(JSON_PREFIX, string.Empty);
        var json = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        var config = JsonMapper.ToObject<LevelConfig>(json);
        // Passing the parsed config through the byte serializer means the rest of startup receives
        // an ILevelConfigByteDeserializer whichever branch loaded the level.
        var data_ = new LevelConfigByteSerializer().Serialize(config);
        configDeserializer = new LevelConfigByteDeserializer(data_);
      } else if (levelName.StartsWith(SEG_PREFIX)) {
        var segmentedLevelProperties = new SegmentedLevelProperties(levelName);

        var loadOperation = _contentService
          .GetGeneralContentLoader()
          .LoadLevelSegmentsConfig(segmentedLevelProperties);
        yield return loadOperation.Await();

        configDeserializer = loadOperation.GetResult();
      } else {
        var loadOperation = _contentService
          .GetGeneralContentLoader()
          .LoadLevelConfig(levelName);

        yield return loadOperation.Await();

        configDeserializer = loadOperation.GetResult();
      }

      // The patches run in this order, so an enabled numberOfShots override from PatchOverrides
      // wins over the balancing table. The balancing table in turn replaces any segment
      // adjustment.
      var levelConfigProperties = configDeserializer.GetLevelConfigProperties();

      PatchSegmentedLevelBaseBalancing(data, ref levelConfigProperties);
      PatchNumberOfShotsBalancing(data, ref levelConfigProperties);
      PatchOverrides(ref levelConfigProperties, overrides);

      var isMirrored = data.isMirrored;
      CheckEditorLevelMirroring(ref isMirrored);

      if (isMirrored && _featureFlags.mirroredLevels) {
        configDeserializer.EnableMirroring();
      }

      result = configDeserializer;
    }

    /// <summary>
    /// For segmented levels, adds a built-in per-tier bonus plus a configured per-tier bonus to the
    /// shot count; base 2 and config 3 on 20 shots give 25.
    /// </summary>
    private void PatchSegmentedLevelBaseBalancing(GameplayStartParameters data, ref LevelConfigProperties levelConfigProperties) {
      var levelName = data.levelName;
      var tier = data.tierPath.tier;
      if (levelName.StartsWith(SEG_PREFIX)) {
        var baseBalance = SegmentedLevelBaseBalancing.GetBalancingForTier(tier);
        var tierBalance = _configService.GetConfig<SegmentedLevelTierBalancingConfig>();
        var newTierBalance = tierBalance.GetBalancingForTier(tier);
        var result = baseBalance + newTierBalance;
        levelConfigProperties.numberOfShots += result;
      }
    }

    /// <summary>
    /// Sets an absolute shot count from the balancing table. The entry for the level name is
    /// applied after the one for the segmented hash, so it wins when both exist.
    /// </summary>
    private void PatchNumberOfShotsBalancing(GameplayStartParameters data, ref LevelConfigProperties levelConfigProperties) {
      var levelBalancingConfig = _configService.GetConfig<LevelBalancingConfig>();
      var levelBalancing = levelBalancingConfig.levelBalancing;
      var levelName = data.levelName;
      var segmentedLevelNameHash = data.segmentedLevelNameHash;

      if (!string.IsNullOrEmpty(segmentedLevelNameHash) && levelBalancing.ContainsKey(segmentedLevelNameHash)) {
        levelConfigProperties.numberOfShots = levelBalancing[segmentedLevelNameHash];
      }

      if (levelBalancing.ContainsKey(levelName)) {
        levelConfigProperties.numberOfShots = levelBalancing[levelName];
      }
    }

    /// <summary>
    /// Each override replaces its value outright, and only when isEnabled is set.
    /// </summary>
    public static void PatchOverrides(ref LevelConfigProperties levelConfigProperties, LevelTierOverrides overrides) {
      if (overrides.numberOfShots.isEnabled) {
        levelConfigProperties.numberOfShots = overrides.numberOfShots.value;
      }
      if (overrides.objectiveGoal.isEnabled) {
        levelConfigProperties.objectiveGoal = overrides.objectiveGoal.value;
      }
    }

    private static void CheckEditorLevelMirroring(ref bool isMirrored) {
    }
  }
}
