// Stand-in for Unity's UnityEngine.SpriteRenderer (engine not available here): holds its sprite; nothing is drawn.
namespace UnityEngine
{
    public sealed partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
