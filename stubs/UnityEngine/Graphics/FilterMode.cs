// Stand-in for Unity's UnityEngine.FilterMode (engine not available here): texture sampling mode.
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }
}
