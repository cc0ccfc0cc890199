// Stand-in for the Google Analytics v3 plug-in's GoogleAnalyticsV3 component (not available here): hits written to the log and kept.
using System.Collections.Generic;
using UnityEngine;

public partial class GoogleAnalyticsV3 : MonoBehaviour
{
    // Every hit logged, in order, for tests: "session start", "event <category> | <action>[ | <label> | <value>]", "screen <name>".
    public static readonly List<string> LoggedEvents = new List<string>();
    private static int _undispatched;

    static GoogleAnalyticsV3()
    {
        EngineLoop.OnReset += () =>
        {
            LoggedEvents.Clear();
            _undispatched = 0;
        };
    }

    public void StartSession()
    {
        Record("session start");
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Record("event " + builder.EventCategory + " | " + builder.EventAction);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Record("event " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value);
    }

    public void LogScreen(string title)
    {
        Record("screen " + title);
    }

    // No network here: the hits are only counted as sent.
    public void DispatchHits()
    {
        if (_undispatched > 0)
        {
            Debug.Log("[GoogleAnalyticsV3] dispatched " + _undispatched + " hits");
            _undispatched = 0;
        }
    }

    private static void Record(string hit)
    {
        LoggedEvents.Add(hit);
        _undispatched++;
        Debug.Log("[GoogleAnalyticsV3] " + hit);
    }
}
