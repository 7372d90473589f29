/*
 * Serializable level and reward setup for timed events. Treasure hunt and survival events list
 * level nodes and reward sets; survival also splits levels into stages by level ranges. Offer
 * events map segment ids to offer ids with exact, case-sensitive keys.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	[Serializable]
	public class TimedEventLevelNode
	{
		public string levelName;
		/// <summary>
		/// Optional per-node shot count override, wrapped so that its absence can be told apart
		/// from a value.
		/// </summary>
		public IntOverrideWrapper numberOfShotsOverride;
		public string rewardId;
	}

	[Serializable]
	public class TreasureHuntTimedEventConfig
	{
		public List<TimedEventLevelNode> levelNodes = new List<TimedEventLevelNode>();

		public List<TimedEventRewards> allRewards = new List<TimedEventRewards>();

		/// <summary>
		/// Counts the reward-bearing nodes before the first node with this reward id; nodes with no
		/// reward id are skipped.
		/// </summary>
		public int GetRewardStage(string rewardId)
		{
			int rewardStage = 0;
			foreach (TimedEventLevelNode levelNode in this.levelNodes)
			{
				if (!string.IsNullOrEmpty(levelNode.rewardId))
				{
					if(levelNode.rewardId == rewardId)
					{
						// For nodes [A, "", B, C], id C gives 2; an id that never appears gives 3,
						// the count of all reward-bearing nodes, so that case cannot be told apart
						// from a match after the last one.
						break;
					}

					rewardStage++;
				}
			}

			return rewardStage;
		}
	}

	[Serializable]
	public class SurvivalStageConfig
	{
		public string stage;
		public int minLevel;
		public int levelCount;

		public bool ContainsLevel(int level)
		{
			// Half-open range: minLevel 10 and levelCount 5 contain levels 10 to 14, and a
			// levelCount of 0 contains none.
			return level >= minLevel && level < minLevel + levelCount;
		}

		public TimedEventConstants.SurvivalStage GetStageEnum()
		{
			TimedEventConstants.SurvivalStage stageEnum;
			if (EnumUtils.TryParseEnum<TimedEventConstants.SurvivalStage>(stage, out stageEnum))
			{
				return stageEnum;
			}

			// A name that does not parse logs a warning and maps to Invalid instead of throwing.
			SBDebug.LogWarning("Unable to parse " + stage + " to Survival Stage Enum");
			return TimedEventConstants.SurvivalStage.Invalid;
		}
	}

	[Serializable]
	public class SurvivalTimedEventConfig
	{
		public List<TimedEventLevelNode> levelNodes = new List<TimedEventLevelNode>();

		public List<TimedEventRewards> allRewards = new List<TimedEventRewards>();

		public List<SurvivalStageConfig> stages = new List<SurvivalStageConfig>();
	}

	[Serializable]
	public class OfferTimedEventConfig
	{
		public Dictionary<string, string> segmentIdsToOfferIds = new Dictionary<string, string>(StringComparer.Ordinal);

		public string GetOfferIdForSegmentId(string segmentId)
		{
			string offerId;
			// A missing segment id logs a warning and returns null, because TryGetValue sets
			// offerId to its default; a null segment id throws from the dictionary.
			if (!segmentIdsToOfferIds.TryGetValue(segmentId, out offerId))
			{
				SBDebug.LogWarning("Offer event has no offer Id for given segment Id", segmentId);
			}

			return offerId;
		}
	}
}
