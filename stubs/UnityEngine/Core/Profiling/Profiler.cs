// Stand-in for Unity's UnityEngine.Profiling.Profiler (engine not available here): the namespace's one type; samples do nothing.
namespace UnityEngine.Profiling
{
    public partial class Profiler
    {
        public static void BeginSample(string name)
        {
        }

        public static void EndSample()
        {
        }
    }
}
