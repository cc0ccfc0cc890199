// Stand-in for Unity IAP's UnityEngine.Purchasing.ProductType (package not available here).
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }
}
