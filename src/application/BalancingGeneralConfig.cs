/*
 * Serializable balancing data: one-time level rewards, boost settings, factory upgrade tiers,
 * pixie values, resource reward tiers and monument coin price variables. Lookups by Resource.Type
 * go through switches over Common, Rare and Epic, and any other value throws UnityException.
 * One-time and resource reward tiers are read 1-based, while factory upgrade tiers are read
 * 0-based.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.application
{
	[Serializable]
	public class LevelTierRewards
	{
		public int coins = 0;
	}
	
	[Serializable]
	public class BalancingBoostConfig
	{
		public int bombRushBombCount = 0;
	}
	
	[Serializable]
	public class FactoryUpgradeTier
	{
		public int priceCoins;
		public float resourcesPerMinute;
		public int capacity;
	}
	
	[Serializable]
	public class PixiesConfig
	{
		public float shotReducerMultiplier;
		public float buildPercentage;
	}
	
	[Serializable]
	public class ResourceRewardTier
	{
		public int common;
		public int rare;
		public int epic;
	}
	
	[Serializable]
	public class BalancingGeneralConfig : IConfig
	{
		public List<LevelTierRewards> oneTimeRewards = new List<LevelTierRewards>();
		public BalancingBoostConfig boosts = new BalancingBoostConfig();
		public List<FactoryUpgradeTier> commonFactoryUpgradeTiers = new List<FactoryUpgradeTier>();
		public List<FactoryUpgradeTier> rareFactoryUpgradeTiers = new List<FactoryUpgradeTier>();
		public List<FactoryUpgradeTier> epicFactoryUpgradeTiers = new List<FactoryUpgradeTier>();
		public PixiesConfig pixies = new PixiesConfig();
		public List<ResourceRewardTier> resourceRewardTiers = new List<ResourceRewardTier>();
		public PayForMomumentCoinPriceVariables commonPayForMonumentCoinPriceVariables = new PayForMomumentCoinPriceVariables();
		public PayForMomumentCoinPriceVariables rarePayForMonumentCoinPriceVariables = new PayForMomumentCoinPriceVariables();
		public PayForMomumentCoinPriceVariables epicPayForMonumentCoinPriceVariables = new PayForMomumentCoinPriceVariables();

		/// <summary>
		/// Tier is 1-based: tier 1 reads index 0. Tier 0, negative tiers or tiers past the list end
		/// return null instead of throwing.
		/// </summary>
		public LevelTierRewards GetOneTimeRewardsByTier(int tier)
		{
			int index = tier - 1;
			if (index >= 0 && index < oneTimeRewards.Count)
			{
				return oneTimeRewards[index];
			}
			
			return null;
		}

		public List<LevelTierRewards> GetAllRewards()
		{
			// Returns a new list, so adding or removing items leaves the config untouched, but the
			// reward objects inside are shared with it.
			return new List<LevelTierRewards>(oneTimeRewards);
		}
		
		/// <summary>
		/// Returns the stored list itself, so callers of this private helper must copy it before
		/// handing it out.
		/// </summary>
		private List<FactoryUpgradeTier> GetTierList(Resource.Type type)
		{
			switch (type)
			{
				case Resource.Type.Common:
					return commonFactoryUpgradeTiers;

				case Resource.Type.Rare:
					return rareFactoryUpgradeTiers;

				case Resource.Type.Epic:
					return epicFactoryUpgradeTiers;
			}
			
			throw new UnityException("Resource type not found: " + type);
		}
		
		public bool IsValidFactoryUpgradeTier(int tierIndex, Resource.Type type)
		{
			// Only the upper bound is checked, against the 0-based factory tier list for the given
			// type.
			return tierIndex < GetTierList(type).Count;
		}
		
		public FactoryUpgradeTier GetFactoryUpgradeTier(int tierIndex, Resource.Type type)
		{
			List<FactoryUpgradeTier> tiers = GetTierList(type);
			// An index past the list end throws ArgumentOutOfRangeException, so callers can check
			// IsValidFactoryUpgradeTier first.
			return tiers[tierIndex];
		}
		
		public List<FactoryUpgradeTier> GetFactoryUpgradeTiers(Resource.Type type)
		{
			return new List<FactoryUpgradeTier>(GetTierList(type));
		}

		public int GetResourceRewardForTier(int tierIndex, Resource.Type type)
		{
			// TierIndex is 1-based here: tierIndex 2 reads resourceRewardTiers[1]. A tierIndex of
			// 0 or one past Count throws ArgumentOutOfRangeException before the type is checked.
			ResourceRewardTier tier = resourceRewardTiers[tierIndex - 1];
			switch (type)
			{
				case Resource.Type.Common:
					return tier.common;

				case Resource.Type.Rare:
					return tier.rare;

				case Resource.Type.Epic:
					return tier.epic;
			}

			throw new UnityException("Resource type not found: " + type);
		}

		/// <summary>
		/// Returns the stored instance, not a copy, so changes made by callers alter the config.
		/// </summary>
		public PayForMomumentCoinPriceVariables GetPayForMonumentCoinPriceVariables(Resource.Type type)
		{
			switch (type)
			{
				case Resource.Type.Common:
					return commonPayForMonumentCoinPriceVariables;

				case Resource.Type.Rare:
					return rarePayForMonumentCoinPriceVariables;

				case Resource.Type.Epic:
					return epicPayForMonumentCoinPriceVariables;
			}

			throw new UnityException("Resource type not found: " + type);
		}
	}
}
