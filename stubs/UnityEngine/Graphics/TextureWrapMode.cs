// Stand-in for Unity's UnityEngine.TextureWrapMode (engine not available here): texture addressing mode.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }
}
