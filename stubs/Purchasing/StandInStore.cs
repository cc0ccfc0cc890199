// TEST-ONLY. Stand-in for the person who pays in a real store (Unity IAP not available here). The game and the player never call it;
// the billing stand-in approves no purchase by itself. Only a test's own call to ApprovePurchaseForTest makes a product paid.
using System;

namespace UnityEngine.Purchasing
{
    public static partial class StandInStore
    {
        // TEST-ONLY: pays for productId: marks the product as having a receipt (also after a later re-initialisation), cancels the
        // unpaid answer of a purchase the game started, and calls the listener's ProcessPurchase at once. The store must be initialised.
        public static PurchaseProcessingResult ApprovePurchaseForTest(string productId)
        {
            var controller = UnityPurchasing.Controller;
            if (controller == null)
            {
                throw new InvalidOperationException("The store stand-in is not initialised.");
            }
            var product = controller.products.WithID(productId);
            if (product == null)
            {
                throw new ArgumentException("The game did not configure the product " + productId + ".", nameof(productId));
            }
            Debug.Log("[Store stand-in] TEST approves purchase " + productId);
            UnityPurchasing.Owned.Add(productId);
            return controller.Approve(product);
        }
    }
}
