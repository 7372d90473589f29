/*
 * Sums the additive tier overrides of every configured level range that contains the path's city,
 * branch and level and has an entry for its tier. Each config entry is tested by MatchesPath, and
 * each match has its tier entry folded into a fresh result by AddToOverrides, which adds only
 * addMoves.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
  public class SumOfMatchingLevelRangeOverridesCommand : BaseCommand {
    [Inject] protected ConfigService _configService;

    public AdditiveLevelTierOverrides Execute(TierPath tierPath) {
      var configService = _configService.GetConfig<LevelRangeOverridesConfig>();
      var result = new AdditiveLevelTierOverrides();
      foreach (var config in configService.overrides) {
        if (MatchesPath(tierPath, config.Value)) {
          // MatchesPath already confirmed this key exists, so the lookup cannot miss; two matching
          // ranges with addMoves 2 and 3 give 5.
          AddToOverrides(result, config.Value.tierOverrides[tierPath.tier.ToString()]);
        }
      }
      return result;
    }

    private void AddToOverrides(AdditiveLevelTierOverrides result, AdditiveLevelTierOverrides add) {
      result.addMoves += add.addMoves;
    }

    private bool MatchesPath(TierPath tierPath, SingleLevelRangeOverride rangeOverride) {
      return rangeOverride.cityRange.IsInRange(tierPath.City) &&
             rangeOverride.branchRange.IsInRange(tierPath.Branch) &&
             rangeOverride.levelRange.IsInRange(tierPath.Level) &&
             rangeOverride.tierOverrides != null &&
             rangeOverride.tierOverrides.ContainsKey(tierPath.tier.ToString());
    }
  }
}
