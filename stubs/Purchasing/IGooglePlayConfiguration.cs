// Stand-in for Unity IAP's UnityEngine.Purchasing.IGooglePlayConfiguration (package not available here): Google Play settings.
namespace UnityEngine.Purchasing
{
    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }
}
