/*
 * Pairs a store Product with its coin package config entry; both are readonly and fixed at
 * construction.
 */
using Alsanor.Services.InAppPurchase;
using Alsanor.ThreadSafe.Async;

namespace fenlevio.application
{
	public class CoinsProductAndConfigEntry
	{
		public readonly Product product;
		public readonly CoinsPackageConfigEntry configEntry;

		public CoinsProductAndConfigEntry(Product product, CoinsPackageConfigEntry configEntry)
		{
			this.product = product;
			this.configEntry = configEntry;
		}
	}
}
