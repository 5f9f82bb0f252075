// For tests only: the billing stand-in's prices and whether it pays. Nothing else makes it pay.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class TestStore
    {
        private static readonly Dictionary<string, ProductMetadata> prices = new Dictionary<string, ProductMetadata>();
        internal static bool pays;

        static TestStore()
        {
            Engine.resetters.Add(() =>
            {
                prices.Clear();
                pays = false;
            });
        }

        public static void SetPrice(string productId, string localizedPriceString, decimal localizedPrice, string isoCurrencyCode)
        {
            prices[productId] = new ProductMetadata(localizedPriceString, localizedPrice, isoCurrencyCode);
        }

        // From now until the engine is reset, purchases are paid.
        public static void PayPurchases()
        {
            pays = true;
        }

        internal static ProductMetadata PriceOf(string productId)
        {
            return prices.TryGetValue(productId, out ProductMetadata price) ? price : new ProductMetadata("", 0m, "");
        }
    }
}
