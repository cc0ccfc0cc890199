// Stand-in for Unity's UnityEngine.Experimental.Rendering namespace (engine not available here): imported only, so one placeholder type.
namespace UnityEngine.Experimental.Rendering
{
    internal static partial class RenderingNamespace
    {
    }
}
