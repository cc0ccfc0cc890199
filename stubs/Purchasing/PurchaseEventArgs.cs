// Stand-in for Unity IAP's UnityEngine.Purchasing.PurchaseEventArgs (package not available here): the product of a paid purchase.
namespace UnityEngine.Purchasing
{
    public partial class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }
}
