// Stand-in for Unity IAP's UnityEngine.Purchasing.InitializationFailureReason (package not available here).
namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }
}
