/*
 * Fills one coin package row from a product display entry and a package description. It sets the
 * icon, coin count, store price text, an optional extra-coins label, and the best-value and
 * most-popular badges.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class CoinShopListElement : ShopListElement
	{
		public Image icon;
		public TextMeshProUGUI coinsLabel;
		public TextMeshProUGUI extraCoinsLabel;
		public GameObject[] bestValueElements;
		public GameObject[] mostPopularElements;

		public void ConfigureWithProductConfigEntry(CoinProductDisplayInfo productAndConfigEntry, CoinsPackageDescription description)
		{
			icon.sprite = description.icon;
			coinsLabel.text = L.FormatNumber(productAndConfigEntry.configEntry.coins);
			priceLabel.text = productAndConfigEntry.priceText;

			// The extra label is hidden for zero or negative extra coins, and its text is set only
			// when shown.
			bool hasExtraCoins = productAndConfigEntry.configEntry.extraCoins > 0;
			extraCoinsLabel.gameObject.SetActive(hasExtraCoins);

			if (hasExtraCoins)
			{
				extraCoinsLabel.text = L.Format(LocaKeys.SHOP_extra_label, productAndConfigEntry.configEntry.extraCoins);
			}

			// Each object in each badge array follows its config flag, so several objects can form
			// one badge.
			foreach(GameObject elementToActivate in bestValueElements)
			{
				elementToActivate.SetActive(productAndConfigEntry.configEntry.isBestOffer);
			}

			foreach(GameObject elementToActivate in mostPopularElements)
			{
				elementToActivate.SetActive(productAndConfigEntry.configEntry.isMostPopular);
			}
		}
	}
}
