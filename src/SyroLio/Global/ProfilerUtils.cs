/*
 * Thin wrappers over Unity's Debug log, plus a static table of running Stopwatches keyed by name.
 * The table is guarded by a lock, so profiles may be started and stopped from several threads.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Debug log lines and named stopwatches (StopProfile logs the elapsed time; a key never started is ignored).
/// </summary>
public static class ProfilerUtils
{
    public enum LOG_TYPES
    {
        GameLogic,
        Network
    }

    public enum MessageLevel
    {
        INFO,
        WARNING,
        ERROR
    }

    private static readonly Dictionary<string, Stopwatch> _profiles = new Dictionary<string, Stopwatch>();

    #region Log
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void Log(string message, int level)
    {
        // The int level is only printed as a bracketed prefix, e.g. "[2] message"; it does not
        // choose the log method.
        Debug.Log("[" + level + "] " + message);
    }

    public static void Log(string message, LOG_TYPES type)
    {
        Debug.Log("[" + type + "] " + message);
    }

    public static void Log(string message, MessageLevel level)
    {
        // WARNING and ERROR go to LogWarning and LogError without a prefix; INFO and any other
        // value log as "[INFO] message".
        switch (level)
        {
            case MessageLevel.WARNING:
                Debug.LogWarning(message);
                break;
            case MessageLevel.ERROR:
                Debug.LogError(message);
                break;
            default:
                Debug.Log("[" + level + "] " + message);
                break;
        }
    }
    #endregion

    #region Profile
    public static void StartProfile(string key)
    {
        lock (_profiles)
        {
            // Starting a key that is already running replaces its stopwatch, restarting the
            // timing.
            _profiles[key] = Stopwatch.StartNew();
        }
    }

    public static void StopProfile(string key)
    {
        Stopwatch stopwatch;
        lock (_profiles)
        {
            if (!_profiles.TryGetValue(key, out stopwatch))
            {
                return;
            }
            _profiles.Remove(key);
        }
        // Logging happens outside the lock; an example line is "[Profile] load: 120 ms".
        Debug.Log("[Profile] " + key + ": " + stopwatch.ElapsedMilliseconds + " ms");
    }
    #endregion
}
