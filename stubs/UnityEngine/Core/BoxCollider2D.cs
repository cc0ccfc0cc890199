// Stand-in for Unity's UnityEngine.BoxCollider2D (engine not available here): a box over its object's RectTransform rect.
namespace UnityEngine
{
    public sealed partial class BoxCollider2D : Collider2D
    {
    }
}
