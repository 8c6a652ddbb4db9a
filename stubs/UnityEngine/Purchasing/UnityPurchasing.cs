// Stand-in for Unity IAP's UnityPurchasing and the store behind it (UnityEngine.Purchasing). The
// store answers unpaid: every InitiatePurchase ends in OnPurchaseFailed (PaymentDeclined), and
// restoring finds nothing. Only a test's own call to UnityPurchasing.controller.CompletePurchase
// pays for a product (engine-only; the game never calls it).
using System;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        // The store of the latest Initialize (engine-only, for tests).
        public static StoreController controller;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            controller = new StoreController(listener, builder);
            listener.OnInitialized(controller, controller);
        }
    }

    public class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private IStoreListener m_listener;
        private ProductCollection m_products = new ProductCollection();

        public StoreController(IStoreListener listener, ConfigurationBuilder builder)
        {
            m_listener = listener;
            foreach (ProductDefinition definition in builder.products)
                m_products.Add(new Product(definition));
        }

        public ProductCollection products
        {
            get { return m_products; }
        }

        public void InitiatePurchase(Product product)
        {
            m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        // Engine-only, for tests: the store reports that the product was paid for.
        public PurchaseProcessingResult CompletePurchase(string productId)
        {
            Product product = m_products.WithID(productId);
            if (product == null)
                throw new ArgumentException("no product " + productId);
            return m_listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            callback(false);
        }
    }
}
