// Stand-in for Unity IAP's UnityEngine.Purchasing.StandardPurchasingModule (package not available here): the platform's store module.
namespace UnityEngine.Purchasing
{
    public partial class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }
}
