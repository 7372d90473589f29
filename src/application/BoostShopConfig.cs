/*
 * Boost shop items for three boost types, each kept in a string-keyed dictionary with a parallel
 * list of keys for display order. A private switch maps RemoveHinge, Fireball and BombRush to
 * their dictionaries and display lists. BoostType.None and any other value throw UnityException.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	using BoostType = fenlevio.gameplay.BoostType;

	[Serializable]
	public class BoostShopItemConfig
	{
		/// <summary>
		/// Lookups by id compare against this field, not against the dictionary key, so the two can
		/// differ.
		/// </summary>
		public string id;
		public int price;
		public int amount;
	}

	[Serializable]
	public class BoostShopConfig : IConfig
	{
		public Dictionary<string, BoostShopItemConfig> removeHingeBoosts = new Dictionary<string, BoostShopItemConfig>(StringComparer.Ordinal);
		/// <summary>
		/// Keys in this list are not checked against the dictionary here.
		/// </summary>
		public List<string> removeHingeBoostsDisplayOrder = new List<string>();
		
		public Dictionary<string, BoostShopItemConfig> fireballBoosts = new Dictionary<string, BoostShopItemConfig>(StringComparer.Ordinal);
		public List<string> fireballBoostsDisplayOrder = new List<string>();
		
		public Dictionary<string, BoostShopItemConfig> bombRushBoosts = new Dictionary<string, BoostShopItemConfig>(StringComparer.Ordinal);
		public List<string> bombRushBoostsDisplayOrder = new List<string>();
		
		/// <summary>
		/// Linear search over the dictionary values for the boost type. The first item whose id
		/// matches is returned, in dictionary enumeration order. If nothing matches, UnityException
		/// is thrown, never null.
		/// </summary>
		public BoostShopItemConfig GetBoostShopItemConfigForId(BoostType boostType, string id)
		{
			Dictionary<string, BoostShopItemConfig> boosts = GetBoostConfigs(boostType);
			foreach (KeyValuePair<string, BoostShopItemConfig> kvp in boosts)
			{
				if (kvp.Value.id == id)
				{
					return kvp.Value;
				}
			}
			
			throw new UnityEngine.UnityException("No entry for id" + id);
		}

		/// <summary>
		/// Returns the stored list itself, not a copy. The default label shares the throw with
		/// BoostType.None, so unknown enum values fail the same way.
		/// </summary>
		public List<string> GetDisplayOrder(BoostType boostType)
		{
			List<string> displayOrder;
			
			switch (boostType)
			{
				case BoostType.RemoveHinge:
					displayOrder = removeHingeBoostsDisplayOrder;
					break;
				
				case BoostType.Fireball:
					displayOrder = fireballBoostsDisplayOrder;
					break;
				
				case BoostType.BombRush:
					displayOrder = bombRushBoostsDisplayOrder;
					break;
				
				default:
				case BoostType.None:
					throw new UnityEngine.UnityException("Invalid boost type: " + boostType);
			}
			
			return displayOrder;
		}
		
		/// <summary>
		/// Uses the same type-to-field mapping as GetDisplayOrder, so a new boost type must be
		/// added to both switches.
		/// </summary>
		private Dictionary<string, BoostShopItemConfig> GetBoostConfigs(BoostType boostType)
		{
			Dictionary<string, BoostShopItemConfig> boosts;
			
			switch (boostType)
			{
				case BoostType.RemoveHinge:
					boosts = removeHingeBoosts;
					break;
				
				case BoostType.Fireball:
					boosts = fireballBoosts;
					break;
				
				case BoostType.BombRush:
					boosts = bombRushBoosts;
					break;
				
				default:
				case BoostType.None:
					throw new UnityEngine.UnityException("Invalid boost type: " + boostType);
			}
			
			return boosts;
		}
	}
}
