// Stand-in for Unity's UnityEngine.Debug (engine not available here): writes to standard output and the registered log callbacks.
using System;

namespace UnityEngine
{
    public partial class Debug
    {
        private static readonly object _lock = new object();

        public static void Log(object message)
        {
            Write(message, LogType.Log, string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning, string.Empty);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error, string.Empty);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().FullName + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? string.Empty);
        }

        private static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (_lock)
            {
                string prefix = type == LogType.Log ? string.Empty : "[" + type + "] ";
                // Unity sends log output to its Console and log file, but this stub prints to
                // standard output, with a type prefix on all but plain Log.
                Console.Out.WriteLine(prefix + text + (type == LogType.Exception ? Environment.NewLine + stackTrace : string.Empty));
                Console.Out.Flush();
                Application.RaiseLog(text, stackTrace, type);
            }
        }
    }
}
