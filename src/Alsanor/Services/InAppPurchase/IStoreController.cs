/*
 * Store controller contract: starts purchases by Product or id, confirms pending purchases,
 * refreshes store state, exposes products.
 */
using System.Collections.Generic;
using Alsanor.Services.InAppPurchase;

namespace Alsanor.Services.InAppPurchase
{
public interface IStoreController
{
    void InitiatePurchase(Product    product);
    void InitiatePurchase(string    productId);
    void ConfirmPendingPurchase(Product product);
    void ReinitializeProductsAndTransactions();

    List<Product> Products { get; set; }
}

}
