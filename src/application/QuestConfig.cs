/*
 * Quest data loaded from config: quests by id, quest id lists per difficulty, jackpots, reward
 * pools, and cooldowns and skip prices per difficulty. Callers pass a QuestDifficulty and get the
 * matching quests, pools or numbers. Enum-valued fields are stored as strings and parsed on
 * demand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using System.Linq;

namespace fenlevio.application
{
	[Serializable]
	public class Quest
	{
		public string questId;
		public int neededAmountX;
		/// <summary>
		/// Kept as the enum's name string and turned back into QuestType only when GetQuestType
		/// runs.
		/// </summary>
		public string questType = QuestType.None.ToString();
		public string subQuestType = String.Empty;

		public QuestType GetQuestType()
		{
			return EnumUtils.GetEnum<QuestType> (questType);
		}

		/// <summary>
		/// Generic because the sub-type enum varies with the quest type; the caller picks T.
		/// </summary>
		public T GetSubQuestType<T>()
		{
			return EnumUtils.GetEnum<T> (subQuestType);
		}
	}

	[Serializable]
	public class QuestJackpot
	{
		public string id;
		public RewardItemConfig[] rewards;
	}

	[Serializable]
	public class RewardPool
	{
		public string id;
		public List<RewardItemConfig> rewards;
	}

	[Serializable]
	public class QuestConfig : IConfig
	{
		public Dictionary<string, Quest> quests = new Dictionary<string, Quest>();
		public Dictionary<string, string[]> questsByDifficulty = new Dictionary<string, string[]>();
		public List<QuestJackpot> jackpots = new List<QuestJackpot> ();
		public List<RewardPool> rewardsPool = new List<RewardPool> ();
		public Dictionary<string, int> cooldowns = new Dictionary<string, int> ();
		public Dictionary<string, int> skipCooldownPrices = new Dictionary<string, int> ();
		public Dictionary<string, List<string>> rewardsPoolByDifficulty = new Dictionary<string, List<string>> ();
		public int unlockLevel = 24;
		public int neededAmountForJackpot = 25;

		public List<Quest> GetQuests(QuestDifficulty difficulty)
		{
			List<Quest> quests = new List<Quest>();
			// Ids whose quest is missing are logged and skipped, so the returned list can be
			// shorter than this array.
			string[] questIds = DictionaryUtils.GetFromDictionary(this.questsByDifficulty, difficulty);
			
			foreach(string questId in questIds)
			{
				Quest quest;
				if (this.quests.TryGetValue (questId, out quest))
				{
					// Copies the dictionary key into the stored Quest instance itself, so the
					// returned objects are the config's own entries with their id filled in.
					quest.questId = questId;
					quests.Add (quest);
				}
				else
				{
					SBDebug.LogWarning("Found quest id defined in questsByDifficulty but not present in quests: "+questId, null);
				}
			}

			return quests;
		}

		public ReadOnlyCollection<QuestJackpot> GetJackpots()
		{
			// The wrapper blocks adding or removing jackpots, but the jackpot objects themselves
			// remain mutable.
			return this.jackpots.AsReadOnly ();
		}

		public List<RewardItemConfig> GetRewards(string id)
		{
			// The list is copied so callers can change it without touching the pool; an unknown id
			// makes Find return null, and the member access then throws.
			return new List<RewardItemConfig> (this.rewardsPool.Find (j => j.id == id).rewards);
		}

		public string GetRandomRewardForDifficulty(QuestDifficulty difficulty)
		{
			// Unity's integer Random.Range excludes its upper bound, so a list of 3 ids yields
			// index 0, 1 or 2; an empty list gives Range(0, 0) = 0, and indexing then throws.
			int rng = UnityEngine.Random.Range (0, rewardsPoolByDifficulty[difficulty.ToString()].Count);
			string rewardId = rewardsPoolByDifficulty [difficulty.ToString()] [rng];

			return rewardId;
		}

		public RewardItemConfig[] GetJackpotPrize(string id)
		{
			// Returns the stored array itself, not a copy; an unknown id makes Find return null,
			// and reading rewards then throws.
			return this.jackpots.Find (j => j.id == id).rewards;
		}

		public int GetCooldown (QuestDifficulty difficulty)
		{
			return DictionaryUtils.GetFromDictionary(this.cooldowns, difficulty);
		}

		public int GetSkipCooldownPrices (QuestDifficulty difficulty)
		{
			return DictionaryUtils.GetFromDictionary(this.skipCooldownPrices, difficulty);
		}

		public int GetNeededAmountForJackpot()
		{
			return this.neededAmountForJackpot;
		}
	}
}
