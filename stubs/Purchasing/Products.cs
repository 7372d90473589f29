// Stand-in for Unity IAP's product model (UnityEngine.Purchasing): ProductDefinition, ProductMetadata, Product, ProductCollection, IDs, PurchaseEventArgs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
            : this(id, storeSpecificId, type, true)
        {
        }

        public ProductDefinition(string id, string storeSpecificId, ProductType type, bool enabled)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId ?? id;
            this.type = type;
            this.enabled = enabled;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type)
        {
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public bool enabled { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as ProductDefinition;
            return other != null && string.Equals(id, other.id, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return id == null ? 0 : id.GetHashCode();
        }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public ProductMetadata()
        {
        }

        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        /// <summary>
        /// Every product starts out purchasable in this stub, whereas Unity IAP marks products that
        /// the store does not return as unavailable.
        /// </summary>
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as Product;
            return other != null && Equals(definition, other.definition);
        }

        public override int GetHashCode()
        {
            return definition.GetHashCode();
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products = new List<Product>();
        private readonly Dictionary<string, Product> _byId = new Dictionary<string, Product>(StringComparer.Ordinal);
        private readonly Dictionary<string, Product> _byStoreSpecificId = new Dictionary<string, Product>(StringComparer.Ordinal);

        internal void Add(Product product)
        {
            if (_byId.ContainsKey(product.definition.id))
            {
                return;
            }
            _products.Add(product);
            _byId[product.definition.id] = product;
            _byStoreSpecificId[product.definition.storeSpecificId] = product;
        }

        public Product[] all
        {
            get { return _products.ToArray(); }
        }

        public Product WithID(string id)
        {
            Product product;
            return id != null && _byId.TryGetValue(id, out product) ? product : null;
        }

        public Product WithStoreSpecificID(string id)
        {
            Product product;
            return id != null && _byStoreSpecificId.TryGetValue(id, out product) ? product : null;
        }
    }

    /// <summary>Store-specific product ids: id per store name.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _idsByStore = new Dictionary<string, string>(StringComparer.Ordinal);

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                _idsByStore[store] = id;
            }
        }

        public void Add(string id, params object[] stores)
        {
            foreach (var store in stores)
            {
                _idsByStore[store.ToString()] = id;
            }
        }

        internal string SpecificIDForStore(string store, string defaultValue)
        {
            string id;
            return _idsByStore.TryGetValue(store, out id) ? id : defaultValue;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _idsByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }
}
