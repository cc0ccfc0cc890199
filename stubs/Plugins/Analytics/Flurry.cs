// Stand-in for the Flurry Unity plug-in's Analytics.Flurry (not available here): session and events written to the log, events kept.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public partial class Flurry : FlurryMonoSingleton<Flurry>
    {
        // Every event logged, in order, for tests: "<name> {key=value, ...}".
        public static readonly List<string> LoggedEvents = new List<string>();

        static Flurry()
        {
            EngineLoop.OnReset += () => LoggedEvents.Clear();
        }

        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            Debug.Log("[Flurry] session started");
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            string entry = eventName + " {" + string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value)) + "}";
            LoggedEvents.Add(entry);
            Debug.Log("[Flurry] event " + entry);
        }
    }
}
