using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// A daily deal as offered or bought: the deal, the coin product it sells, the extra rewards
	/// and, once bought, the store transaction.
	/// </summary>
	[Serializable]
	public class DailyDealPurchase
	{
		public string dealId;
		public string productId;
		public string transactionId;
		public DateTime purchaseTime;
		public string coinProductType;
		public int coinProductAmount;
		public float usDollarPrice;
		public string bonusValueType;
		public float bonusValue;
		public List<RewardItemConfig> rewards = new List<RewardItemConfig>();

		public DailyDeal.BonusValueType GetBonusValueType()
		{
			return EnumUtils.GetEnum<DailyDeal.BonusValueType>(bonusValueType);
		}
	}
}
