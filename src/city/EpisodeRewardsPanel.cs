/*
 * Fills a fixed list of per-tier entry views from a list of tier rewards and hides entries with no
 * reward. Each entry's state comes from the 1-based current tier and whether all tiers are beaten.
 * It also builds one staggered animation from the entries' own sequences and passes particle start
 * and stop calls to every entry.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
  public class EpisodeRewardsPanel : MonoBehaviour
  {
    public BuilderDescriptionsConfig builderDescriptions;
    public CoinsShopDescriptionsConfig coinDescriptions;
    public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptions;
    public List<EpisodeRewardsPanelEntry> entries;

    public void Configure(List<LevelTierRewards> rewards,
      Dictionary<int, BuilderTierConfig> buildersPresence, int currentTier,
      bool areAllTiersBeaten, bool isInDailyChallenge, int dailyChallengeItemIndex)
    {
      for (var i = 0; i < entries.Count; i++)
      {
        var entry = entries[i];

        // Entries past rewards.Count are hidden, and rewards past entries.Count are never shown.
        if (i < rewards.Count)
        {
          EpisodeRewardsPanelEntry.State state;
          // Tiers are 1-based, while i and the rewards list are 0-based.
          var tier = i + 1;
          var isCurrentTier = currentTier == tier;
          var isTierBeaten = IsTierBeaten(currentTier, areAllTiersBeaten, i);

          // Example with currentTier 3 and not all beaten: indices 0 and 1 are PassedBeaten, index
          // 2 is CurrentNotBeaten and index 3 on are Locked. If all are beaten, tier 3 is
          // CurrentBeaten and the rest are PassedBeaten.
          if (isTierBeaten)
            state =
              isCurrentTier ? EpisodeRewardsPanelEntry.State.CurrentBeaten :
              EpisodeRewardsPanelEntry.State.PassedBeaten;
          else
            state =
              isCurrentTier ? EpisodeRewardsPanelEntry.State.CurrentNotBeaten :
                EpisodeRewardsPanelEntry.State.Locked;

          BuilderTierConfig builderReward = null;
          // A tier with no builder entry gets a null builderReward, which hides the entry's
          // builder icon.
          if (buildersPresence.ContainsKey(tier))
            builderReward = buildersPresence[tier];

          // @formatter:off
          var data = new EpisodeRewardsPanelEntry.Data
          {
            tier                    = tier,
            rewards                 = rewards[i],
            builderReward           = builderReward,
            state                   = state,
            isFirst                 = i == 0,
            isInDailyChallenge      = isInDailyChallenge,
            dailyChallengeItemIndex = dailyChallengeItemIndex,
            builderDescriptions     = builderDescriptions,
            coinDescriptions        = coinDescriptions,
            dailyChallengeItemDescriptions = dailyChallengeItemDescriptions
          };
          // @formatter:on

          entry.Configure(data);
        }
        else
        {
          entry.Hide();
        }
      }
    }

    public Sequence CreateAnimation()
    {
      var sequence = DOTween.Sequence();

      for (var i = 0; i < entries.Count; i++)
      {
        var entry = entries[i];
        // Each entry starts 0.1s after the one before it, so the fourth entry starts at 0.3s.
        // Hidden entries are still added to the sequence.
        var sequenceDelay = i * 0.1f;
        sequence.Insert(sequenceDelay, entry.CreateAnimation());
      }

      return sequence;
    }

    public void StartParticles()
    {
      for (var i = 0; i < entries.Count; i++)
      {
        entries[i].StartParticles();
      }
    }

    public void StopParticles()
    {
      for (var i = 0; i < entries.Count; i++)
      {
        entries[i].StopParticles();
      }
    }

    /// <summary>
    /// tierIndex is 0-based and currentTier is 1-based, so the -1 makes only earlier tiers count as
    /// beaten. With currentTier 1, no tier is beaten unless all are.
    /// </summary>
    static bool IsTierBeaten(int currentTier, bool areAllTiersBeaten, int tierIndex)
    {
      var isTierBeaten = false;

      if (areAllTiersBeaten)
        isTierBeaten = true;
      else if (tierIndex < (currentTier - 1))
        isTierBeaten = true;

      return isTierBeaten;
    }
  }
}
