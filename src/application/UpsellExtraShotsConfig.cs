/*
 * Serializable list of extra-shot offers, each holding a package count and a price.
 * GetExtraShotBundles returns a read-only view that still reflects later changes to the public
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace fenlevio.application
{
	[Serializable]
	public class UpsellExtraShotsConfig : IConfig
	{
		public List<ExtraShotsBundle> extraShotsBundles = new List<ExtraShotsBundle>();

		public UpsellExtraShotsConfig()
		{
		}

		public ReadOnlyCollection<ExtraShotsBundle> GetExtraShotBundles()
		{
			return extraShotsBundles.AsReadOnly();
		}

		[Serializable]
		public struct ExtraShotsBundle
		{
			public int amountOfExtraShotsPackages;
			public int price;
		}
	}
}
