// Stand-in for Unity IAP's products: their definitions, store metadata (no store answers, so no price: empty
// strings and 0), and the collection the controller holds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId ?? id;
            this.type = type;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }

        public override bool Equals(object obj) => obj is ProductDefinition d && d.id == id;

        public override int GetHashCode() => id?.GetHashCode() ?? 0;
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Always empty and 0 in this stub; in Unity IAP the store fills these with the product's
        /// localized price and its ISO 4217 currency code once it has answered.
        /// </summary>
        public string localizedPriceString => "";
        public string isoCurrencyCode => "";
        public decimal localizedPrice => 0m;
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            this.products = products.ToList();
        }

        public Product[] all => products.ToArray();

        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }
}
