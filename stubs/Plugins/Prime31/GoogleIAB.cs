// Stand-in for Prime31's Google In-App Billing plug-in (Prime31.GoogleIAB, not available here): there is no Google Play billing here.
using UnityEngine;

namespace Prime31
{
    public static partial class GoogleIAB
    {
        public static bool areSubscriptionsSupported()
        {
            Debug.Log("[GoogleIAB] subscriptions not supported (no Google Play billing on this machine)");
            return false;
        }
    }
}
