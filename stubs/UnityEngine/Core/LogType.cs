// Stand-in for Unity's UnityEngine.LogType (engine not available here): the kinds of log message.
namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
