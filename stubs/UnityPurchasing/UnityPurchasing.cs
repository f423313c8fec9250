// Stand-in for the slice of Unity IAP (UnityEngine.Purchasing) that IAPStoreManager buys through: a
// billing service, not rebuilt. Every purchase fails as unpaid; only a test's own call to
// PayNextPurchase makes the next one pay.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public sealed class Product
    {
        public string id;
    }

    public sealed class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreListener
    {
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public static class UnityPurchasing
    {
        /// <summary>Set by a test only: the next purchase is paid.</summary>
        public static bool PayNextPurchase;

        public static IStoreController Initialize(IStoreListener listener)
        {
            return new Store(listener);
        }

        sealed class Store : IStoreController
        {
            readonly IStoreListener _listener;

            public Store(IStoreListener listener) { _listener = listener; }

            public void InitiatePurchase(string productId)
            {
                var product = new Product { id = productId };
                bool paid = PayNextPurchase;
                PayNextPurchase = false;
                Debug.Log("Store: " + productId + (paid ? " paid" : " unpaid"));
                if (paid) _listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
