// Stand-in for Unity's UnityEngine.Experimental.Rendering.GraphicsFormat (engine not available here): the namespace's one type.
namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat
    {
        None = 0,
        R8G8B8A8_UNorm = 8
    }
}
