// Stand-in for the AppsFlyer Unity plug-in's AppsFlyer (not available here): settings and events written to the log, events kept.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class AppsFlyer
{
    // Every event tracked, in order, for tests: "<name> {key=value, ...}".
    public static readonly List<string> TrackedEvents = new List<string>();

    static AppsFlyer()
    {
        EngineLoop.OnReset += () => TrackedEvents.Clear();
    }

    public static void setAppsFlyerKey(string key)
    {
        Debug.Log("[AppsFlyer] dev key set");
    }

    public static void setAppID(string appleAppId)
    {
        Debug.Log("[AppsFlyer] app id " + appleAppId);
    }

    public static void setIsDebug(bool shouldEnable)
    {
        Debug.Log("[AppsFlyer] debug " + shouldEnable);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string entry = eventName + " {" + string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value)) + "}";
        TrackedEvents.Add(entry);
        Debug.Log("[AppsFlyer] event " + entry);
    }
}
