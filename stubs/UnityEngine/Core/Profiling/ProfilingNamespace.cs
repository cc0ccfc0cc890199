// Stand-in for Unity's UnityEngine.Profiling namespace (engine not available here): imported only, so one placeholder type.
namespace UnityEngine.Profiling
{
    internal static partial class ProfilingNamespace
    {
    }
}
