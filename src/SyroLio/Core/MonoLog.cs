/*
 * Writes log lines prefixed with the channel's enum name in square brackets, through Debug.Log or
 * Debug.LogWarning.
 */
using System;
using UnityEngine;

namespace SyroLio.Core
{
    public enum MonoLogChannel
    {
        AppController,
        Configs,
        Sound,
        Paint
    }

    /// <summary>
    /// Channel-tagged log lines, written through Debug so log listeners see them.
    /// </summary>
    public static class MonoLog
    {
        public static void Log(MonoLogChannel channel, string message)
        {
            Debug.Log(Format(channel, message));
        }

        public static void Log(MonoLogChannel channel, string message, Exception exception)
        {
            // The exception goes on a new line after the message, as its ToString text.
            Debug.Log(Format(channel, message) + "\n" + exception);
        }

        public static void LogWarning(MonoLogChannel channel, string message)
        {
            Debug.LogWarning(Format(channel, message));
        }

        private static string Format(MonoLogChannel channel, string message)
        {
            // Example: channel Sound and message "muted" give "[Sound] muted".
            return "[" + channel + "] " + message;
        }
    }
}
