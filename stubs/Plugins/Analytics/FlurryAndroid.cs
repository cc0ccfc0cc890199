// Stand-in for the Flurry Unity plug-in's Analytics.FlurryAndroid (not available here): Android-only settings, written to the log.
using UnityEngine;

namespace Analytics
{
    public static partial class FlurryAndroid
    {
        public static void SetLogEnabled(bool enabled)
        {
            Debug.Log("[Flurry] Android log " + (enabled ? "enabled" : "disabled"));
        }
    }
}
