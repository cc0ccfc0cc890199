// Stand-in for Unity IAP's UnityEngine.Purchasing.IPurchasingModule (package not available here): a store module.
namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }
}
