/*
 * Calls a delegate only when it is non-null.
 */
using System;

/// <summary>
/// Null-safe delegate calls.
/// </summary>
public static class ActionUtils
{
    public static void SafeInvoke(Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// The delegate arrives as a parameter copy, so clearing the caller's field after the check
    /// cannot null it before the call.
    /// </summary>
    public static void SafeInvoke<T>(Action<T> action, T argument)
    {
        if (action != null)
        {
            action(argument);
        }
    }
}
