// Stand-in for Unity IAP's UnityEngine.Purchasing.PurchaseFailureReason (package not available here).
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }
}
