/*
 * Configures daily deals. Deals are stored by id, and an order list holds ids. A deal names its
 * coin product and bonus value as strings, and these are parsed into the nested enums on demand.
 * The parsed enums select a CoinProduct and a bonus value from dictionaries whose keys are the
 * enum names.
 */
namespace fenlevio.application
{
	using System;
	using System.Collections.Generic;

	[Serializable]
	public class DailyDeal
	{
		public enum CoinProductType
		{
			Medium,
			Large
		}

		public enum BonusValueType
		{
			Meh,
			Good,
			Great
		}

		/// <summary>
		/// These are stored as strings and are only turned into enums by the getters below, so an
		/// unparseable value only surfaces there.
		/// </summary>
		public string coinProductType = CoinProductType.Medium.ToString();
		public string bonusValueType = BonusValueType.Meh.ToString();
		public List<RewardItemConfig> rewards = new List<RewardItemConfig>();

		public CoinProductType GetCoinProductType() 
		{
			return EnumUtils.GetEnum<CoinProductType>(coinProductType);
		}

		public BonusValueType GetBonusValueType()
		{
			return EnumUtils.GetEnum<BonusValueType>(bonusValueType);
		}
	}

	[Serializable]
	public class CoinProduct
	{
		public int amount = 2200;
		public string productId = "offer_daily_1";
		public float usDollarPrice = 9.99f;
	}

	[Serializable]
	public class DailyDealsConfig : IConfig
	{
		public int unlockLevel = 28;

		public List<string> order = new List<string>();
		public Dictionary<string, DailyDeal> deals = new Dictionary<string, DailyDeal>();

		// Keys are CoinProductType
		public Dictionary<string, CoinProduct> coinProducts = new Dictionary<string, CoinProduct>();
	
		// Keys are BonusValueType
		public Dictionary<string, float> bonusValues = new Dictionary<string, float>();

		public int lowerSegmentationThreshold = 5;
		public int upperSegementationThreshold = 75;

		public int cityVisitsPopupThreshold = 3;

		/// <summary>
		/// A missing id is logged as a warning and the method returns null, so callers must check
		/// the result.
		/// </summary>
		public DailyDeal GetDailyDeal(string dealId)
		{
			DailyDeal deal;
			if (!deals.TryGetValue(dealId, out deal))
			{
				SBDebug.LogWarning("Unable to find deal with id: " + dealId);
			}
			return deal;
		}

		/// <summary>
		/// The enum value is passed to DictionaryUtils to read the string-keyed coinProducts table.
		/// </summary>
		public CoinProduct GetCoinProduct(DailyDeal.CoinProductType coinProductType)
		{
			return DictionaryUtils.GetFromDictionary(coinProducts, coinProductType);
		}

		public float GetBonusValue(DailyDeal.BonusValueType bonusValueType)
		{
			return DictionaryUtils.GetFromDictionary(bonusValues, bonusValueType);
		}
	}
}
