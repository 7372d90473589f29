using System.Collections.Generic;
using Alsanor.Services.InAppPurchase.Stores;

namespace Alsanor.Services.InAppPurchase
{
    /// <summary>
    /// The store to use and the product ids to ask it for.
    /// </summary>
    public class ConfigurationBuilder
    {
        private readonly IUnityStore _store;

        public readonly List<string> products = new List<string>();

        public ConfigurationBuilder(IUnityStore store)
        {
            _store = store;
        }

        public IUnityStore InstantiateStore()
        {
            return _store;
        }
    }
}
