/*
 * Marks a range of levels in one branch as beaten: for each level it claims coin rewards tier by
 * tier, writes progress with the given tier count and a very high score, and clears a blocking
 * building when later levels in the range follow. It then unlocks content after the last level,
 * forces a save and resets the application.
 */
using fenlevio.city;
using fenlevio.city.config;
using fenlevio.foundation;

using UnityEngine;

namespace fenlevio.application
{
  public class BeatLevelsCommand : BaseCommand
  {
    [Inject]
    protected UserDataModel _userDataModel;
    [Inject]
    protected CityModel _cityModel;
    [Inject]
    protected ConfigService _configService;
    [Inject]
    protected ITrackingService _trackingService;

    const int VERY_HIGH_SCORE = 99999; 

    /// <summary>
    /// Calls to this method and the other CI_ methods are left out of builds where
    /// SPIRIT_BUBBLES_CI is not defined.
    /// </summary>
    [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
    public void CI_Execute(int city, int branch, int from, int to, int tiers)
    {
      var maxLevelIndex = GetMaxLevelIndex(branch);
      // With a highest branch level of 20, a from of 0 becomes 1 and a to of 25 becomes 20, and a
      // reversed range such as 12 to 5 is then swapped to 5 to 12.
      from = Mathf.Clamp(from, 1, maxLevelIndex);
      to = Mathf.Clamp(to, 1, maxLevelIndex);
      if (from > to) 
      {
        var temp = to;
        to = from;
        from = temp;
      }

      for (int level = from; level <= to; level++)
      {
        var nodePath = new NodePath(city, branch, level);
        CI_GetRewards(nodePath, tiers);
        CI_BeatLevel(nodePath, tiers);
        CI_UnlockBlockingNodeIfNeeded(nodePath, to);
      }

      // Unlock next level/city node.
      _commandFactory.Get<UnlockTimeLockedContentCommand>().Execute(new NodePath(city, branch, to));

      _commandFactory.Get<ForceSaveUserDataCommand>().Execute();
      ApplicationController.Reset();
    }

    /// <summary>
    /// Scans every level node in the city config and keeps the highest level number found for this
    /// branch; with no matching node, int.MinValue comes back.
    /// </summary>
    int GetMaxLevelIndex(int branch)
    {
      var maxLevel = int.MinValue; // Started to the smallest value, of course...
      foreach(var levelNodeConfig in _cityModel.GetCityConfig().levelNodes)
      {
        if (levelNodeConfig.path.branch == branch && levelNodeConfig.path.level > maxLevel)
        {
          maxLevel = levelNodeConfig.path.level;
        }
      }

      return maxLevel;
    }

    [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
    void CI_GetRewards(NodePath nodePath, int tiers)
    {
      if (_cityModel.GetIfAllTiersAreBeaten(nodePath))
      {
        return;
      }

      var currentTier = _cityModel.GetCurrentTier(nodePath);
      // The bound is inclusive: with a current tier of 1 and tiers of 3, coins are claimed for
      // tiers 1, 2 and 3.
      for (int i = currentTier; i <= tiers; i++)
      {
        // As we can't claim the whole level, we claim the tiers separatedly.
        var balancingConfig = _configService.GetConfig<BalancingGeneralConfig>();
        var tierRewards = balancingConfig.GetOneTimeRewardsByTier(i);
        var trackingData = new ClaimRewardItemTrackingData();
        // Only the coin amount of the tier's one-time rewards is granted, wrapped in a reward item
        // config so that the regular claim command can process it.
        var fakeReward = new RewardItemConfig() { type = RewardItemType.Coins.ToString(), amount = tierRewards.coins };
        _commandFactory.Get<ClaimRewardItemCommand>().Execute(fakeReward, "level", _trackingService.GetCurrentRoundId(), false, ref trackingData, -1);
      }
    }

    [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
    void CI_BeatLevel(NodePath nodePath, int tiers)
    {
      var progress = new LevelProgress(tiers, VERY_HIGH_SCORE);
      _commandFactory.Get<SetLevelProgressCommand>().Execute(nodePath, progress);
    }

    [System.Diagnostics.Conditional("SPIRIT_BUBBLES_CI")]
    void CI_UnlockBlockingNodeIfNeeded(NodePath nodePath, int to)
    {
      // The blocker is cleared only when the range continues past this level, so the last level
      // keeps its blocking node.
      if (_cityModel.GetBlockingNodeAt(nodePath) != null && to > nodePath.level)
      {
        var buildingProgress = new BuildingProgress();
        _userDataModel.ModifyProgress(new SetBuildingProgressTransaction(nodePath, buildingProgress));
      }
    }
  }
}
