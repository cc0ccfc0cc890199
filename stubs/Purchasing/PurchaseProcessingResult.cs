// Stand-in for Unity IAP's UnityEngine.Purchasing.PurchaseProcessingResult (package not available here).
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }
}
