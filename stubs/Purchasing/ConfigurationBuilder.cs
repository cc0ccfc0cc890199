// Stand-in for Unity IAP's UnityEngine.Purchasing.ConfigurationBuilder (package not available here): the products the game configures.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public partial class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>()
        {
            return (T)(object)new StandInStoreConfiguration();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Products.RemoveAll(p => p.id == id);
            // The store IDs argument is dropped in this stub; Unity IAP keeps the per-store
            // product IDs.
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }
}
