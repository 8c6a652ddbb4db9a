// Stand-in for Unity IAP's products (UnityEngine.Purchasing): Product, ProductDefinition,
// ProductCollection and PurchaseEventArgs.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition;
        /// <summary>
        /// Every product starts out purchasable here, unlike Unity IAP, which sets this from the
        /// store's response.
        /// </summary>
        public bool availableToPurchase = true;

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private List<Product> m_products = new List<Product>();

        internal void Add(Product product)
        {
            m_products.Add(product);
        }

        // null when no product has that id.
        public Product WithID(string id)
        {
            foreach (Product product in m_products)
            {
                if (product.definition.id == id)
                    return product;
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
