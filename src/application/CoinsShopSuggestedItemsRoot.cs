/*
 * Coins shop variant that lists only the first two packages, in product-list order, whose total
 * coins exceed a coin shortfall. Display needs both the product list from setup and a non-zero
 * missing amount; the two can arrive in either order, and display then happens once.
 */
using System.Collections.Generic;

namespace fenlevio.application
{

public class CoinsShopSuggestedItemsRoot : CoinsShopNoTabsRoot
{
	List<CoinsProductAndConfigEntry> _allProducts;
	int _coinsMissingAmount;
	bool _isDisplaying;

	protected override void OnSetupComplete ()
	{
		_allProducts = _paymentService.GetCoinProducts();
		TryDisplay();
	}

    public override void ConfigureForOutOfCoins (int coinsMissingAmount)
    {
        base.ConfigureForOutOfCoins(coinsMissingAmount);
        _coinsMissingAmount = coinsMissingAmount;
        TryDisplay();
    }

    void TryDisplay ()
    {
        if (_isDisplaying)
        {
            return;
        }

        // Whichever of OnSetupComplete and ConfigureForOutOfCoins supplies the second input
        // triggers the display.
        if (_allProducts == null || _coinsMissingAmount == 0)
        {
            return;
        }

        _isDisplaying = true;
        // The comparison is strict: with 500 coins missing, a package of exactly 500 coins is not
        // suggested.
        var suggestions = _allProducts.FindAll(p => p.configEntry.CalculateTotalCoins() > _coinsMissingAmount);

        if (suggestions.Count > 2)
        {
            suggestions.RemoveRange(2, suggestions.Count - 2);
        }

        if (suggestions.Count != 2)
        {
            SBDebug.LogWarning("Suggested items != 2, coins missing: " + _coinsMissingAmount);
        }

        coinShopTab.ShowDisabledLabel(false);
        coinShopTab.SetUpCoinProducts(suggestions, _coinsShopDescriptionsConfig);

        if (suggestions.Count > 1)
        {
            // With two suggestions, the second one is marked as the best offer.
            coinShopTab.OverrideBestOfferProduct(suggestions[1].product.productId);
        }
    }
}
}
