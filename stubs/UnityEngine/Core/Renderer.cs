// Stand-in for Unity's UnityEngine.Renderer (engine not available here): the base of SpriteRenderer; nothing is drawn.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
    }
}
