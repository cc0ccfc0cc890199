// Stand-in for Unity IAP's store controller and extensions (package not available here): lists the products, answers purchases unpaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    internal partial class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>
        /// Every product gets this one price and currency, unlike a real store, which reports each
        /// product's own values.
        /// </summary>
        private const string Price = "$0.99";
        private const string CurrencyCode = "USD";

        internal readonly IStoreListener Listener;
        private readonly HashSet<string> _awaitingPayment = new HashSet<string>();

        internal StandInStoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions, ICollection<string> owned)
        {
            Listener = listener;
            products = new ProductCollection(definitions
                .Select(d => new Product(d, new ProductMetadata(Price, d.id, "Stand-in store product " + d.id, CurrencyCode, 0.99m), owned.Contains(d.id)))
                .ToArray());
        }

        public ProductCollection products { get; private set; }

        // Nobody pays on this machine: the purchase fails on the player loop's next update, unless a test approved it before.
        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            Debug.Log("[Store stand-in] purchase " + productId + " started");
            _awaitingPayment.Add(productId);
            UnityPurchasing.Later(() =>
            {
                if (!_awaitingPayment.Remove(productId))
                {
                    return;
                }
                Debug.Log("[Store stand-in] purchase " + productId + " not paid");
                Listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            });
        }

        internal PurchaseProcessingResult Approve(Product product)
        {
            _awaitingPayment.Remove(product.definition.id);
            // The receipt is set with no payment or store transaction, whereas Unity IAP gets it
            // from the store.
            product.hasReceipt = true;
            return Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>()
        {
            return this is T extension ? extension : default(T);
        }

        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
            Debug.Log("[Store stand-in] deferred-purchase listener registered (no purchase is ever deferred here)");
        }
    }
}
