// Stand-in for Unity IAP's ConfigurationBuilder, ProductType and IDs (UnityEngine.Purchasing): the
// list of products that UnityPurchasing.Initialize hands to the store.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
    }

    // A product's id in each store: Add(id, stores) as a collection initializer.
    public class IDs : IEnumerable
    {
        private Dictionary<string, string> m_idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                m_idByStore[store] = id;
        }

        public string GetId(string store, string defaultId)
        {
            string id;
            return m_idByStore.TryGetValue(store, out id) ? id : defaultId;
        }

        public IEnumerator GetEnumerator()
        {
            return m_idByStore.GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        // The platform is Android, so the store-specific id is the GooglePlay one.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, storeIDs.GetId("GooglePlay", id)));
            return this;
        }
    }
}
