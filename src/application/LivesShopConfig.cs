/*
 * Holds the cost of refilling lives from the shop.
 */
namespace fenlevio.application
{
	using System;

	[Serializable]
	public class LivesShopConfig : IConfig
	{
		public int refillCost;
	}
}
