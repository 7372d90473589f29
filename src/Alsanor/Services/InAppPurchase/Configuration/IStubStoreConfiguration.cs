/*
 * Stub store configuration; its only setting is a chainable product list.
 */
using System.Collections.Generic;

namespace Alsanor.Services.InAppPurchase.Configuration
{
    public interface IStubStoreConfiguration : IStoreConfiguration
    {
        IStubStoreConfiguration SetProducts(List<Product> products);
    }
}
