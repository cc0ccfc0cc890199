// Stand-in for Unity IAP's UnityEngine.Purchasing.AppleAppStore (package not available here): the store's name in IDs.
namespace UnityEngine.Purchasing
{
    public partial class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }
}
