// Stand-in for Unity IAP's UnityEngine.Purchasing.IStoreController (package not available here): the products and the purchase call.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }
}
