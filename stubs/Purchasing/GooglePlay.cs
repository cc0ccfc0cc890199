// Stand-in for Unity IAP's UnityEngine.Purchasing.GooglePlay (package not available here): the store's name in IDs.
namespace UnityEngine.Purchasing
{
    public partial class GooglePlay
    {
        public const string Name = "GooglePlay";
    }
}
