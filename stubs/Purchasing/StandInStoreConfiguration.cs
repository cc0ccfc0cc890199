// Stand-in for Unity IAP's store configurations (package not available here): the settings a store would use, written to the log.
namespace UnityEngine.Purchasing
{
    internal partial class StandInStoreConfiguration : IGooglePlayConfiguration
    {
        public void SetPublicKey(string key)
        {
            Debug.Log("[Store stand-in] Google Play public key set (not used here)");
        }
    }
}
