/*
 * Adapts a Unity IAP Product to IInAppItem, reading its store metadata on each access for price
 * text, numeric price and currency code.
 */
using UnityEngine.Purchasing;

namespace CyreLor
{
    /// <summary>
    /// Товар магазина по данным продукта Unity IAP.
    /// </summary>
    public class InAppItem : IInAppItem
    {
        private readonly Product product;

        public InAppItem(Product product)
        {
            this.product = product;
        }

        public string Price => product.metadata.localizedPriceString;

        public decimal LocalizedPrice => product.metadata.localizedPrice;

        public string ISO => product.metadata.isoCurrencyCode;
    }
}
