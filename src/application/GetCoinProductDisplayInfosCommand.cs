/*
 * Builds the list of coin packages the shop can show by pairing each product id from the coins
 * shop config with its store product and its config entry. Only ids that have both a store product
 * and a config entry produce an item. Each item carries the config entry and the store's localized
 * price string. Nothing is returned while the payment service reports that shopping is not safe.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class GetCoinProductDisplayInfosCommand : BaseCommand
    {
        [Inject]
        protected IPaymentService _paymentService;
        [Inject]
        protected ConfigService _configService;

        public List<CoinProductDisplayInfo> Execute()
        {
            var coinProducts = new List<CoinProductDisplayInfo>();

            // Returns an empty list rather than null, so callers can iterate the result without a
            // check.
            if (_paymentService.IsSafeToShop == false)
            {
                return coinProducts;
            }

            SBDebug.AddBreadcrumb("PaymentService::GetCoinDisplayInfo");

            var productCollection = _paymentService.GetProducts();
            var coinsShopConfig = _configService.GetConfig<CoinsShopConfig>();

            var productIdsListFromConfig = coinsShopConfig.GetAllProductIds();
            // Output order follows the config's id order. For example, with config ids [a, b, c]
            // and no store product for b, the result holds a and c, and an error is logged for b.
            foreach (string identifier in productIdsListFromConfig)
            {
                Product storeProduct = productCollection.WithID(identifier);
                CoinsPackageConfigEntry configDisplayInfo = coinsShopConfig.GetEntryForId(identifier);
                // Both checks run independently, so one id can log two errors when it is missing
                // from both sources.
                if (storeProduct == null)
                {
                    SBDebug.LogError("No store product for id", identifier);
                }
                if (configDisplayInfo == null)
                {
                    SBDebug.LogError("No config entry for id", identifier);
                }
                if (storeProduct != null && configDisplayInfo != null)
                {
                    var d = new CoinProductDisplayInfo()
                    {
                        configEntry = configDisplayInfo,
                        priceText = storeProduct.metadata.localizedPriceString
                    };
                    coinProducts.Add(d);
                }
            }

            return coinProducts;
        }
    }
}
