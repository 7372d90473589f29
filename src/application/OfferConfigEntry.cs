using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// A real-money offer: the store product, what it gives and the discount shown on it.
	/// </summary>
	[Serializable]
	public class OfferConfigEntry
	{
		public string productId;
		public List<RewardItemConfig> rewards = new List<RewardItemConfig>();
		public int discountPercent;
	}
}
