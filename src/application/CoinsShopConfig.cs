/*
 * Describes the coin packages on sale and their display order. Each entry holds a product name, a
 * base amount and an extra amount of coins. Lookups walk the entries dictionary and match on
 * productName, not on the dictionary key. Dollar prices come from a separate table keyed by that
 * product name.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable]
	public class CoinsPackageConfigEntry
	{
		public string productName;
		public int coins;
		public int extraCoins;
		public bool isBestOffer;
		public bool isMostPopular;

		/// <summary>
		/// The total paid out is the base plus the extra, so a package of 1000 coins with 200 extra
		/// grants 1200.
		/// </summary>
		public int CalculateTotalCoins()
		{
			return coins + extraCoins;
		}
	}

	[Serializable]
	public class CoinsShopConfig : IConfig
	{
		public Dictionary<string, CoinsPackageConfigEntry> entries = new Dictionary<string, CoinsPackageConfigEntry>(StringComparer.Ordinal);
		public Dictionary<string, float> productIdToUSDollar = new Dictionary<string, float>(StringComparer.Ordinal);
		public List<string> displayOrder = new List<string>();
		public ExtraShopConfig extraShop = new ExtraShopConfig();

		public string GetProductNameFromId(string productId)
		{
			CoinsPackageConfigEntry packageConfigEntry = GetEntryForId(productId);
			return packageConfigEntry.productName;
		}

		public CoinsPackageConfigEntry GetEntryForId(string productId)
		{
			// This is a linear scan that compares productName with the given id, and the
			// dictionary key is ignored; it throws if nothing matches.
			foreach (KeyValuePair<string, CoinsPackageConfigEntry> pair in entries)
			{
				if (pair.Value.productName == productId)
				{
					return pair.Value;
				}
			}

			throw new UnityException("No entry for product id " + productId);
		}

		public List<string> GetAllProductIds()
		{
			List<string> result = new List<string>();

			// The outer loop over displayOrder sets the result order. Names in displayOrder with
			// no matching entry are skipped, and a name matched by two entries is added twice.
			foreach (string name in displayOrder)
			{
				foreach (KeyValuePair<string, CoinsPackageConfigEntry> pair in entries)
				{
					CoinsPackageConfigEntry entry = pair.Value;
					if (entry.productName == name)
					{
						result.Add(entry.productName);
					}
				}
			}

			return result;
		}

		public float GetUSDollarPrice(string productId)
		{
			var productName = this.GetProductNameFromId(productId);
			// A missing price is logged and returned as 0 rather than thrown. An unknown product
			// id still throws earlier, inside GetProductNameFromId.
			if (!productIdToUSDollar.ContainsKey(productName))
			{
				SBDebug.LogError("No dollar price found for key ", productName);
				return 0;
			}

			return productIdToUSDollar[productName];
		}
	}
}
