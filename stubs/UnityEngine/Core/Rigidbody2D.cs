// Stand-in for Unity's UnityEngine.Rigidbody2D (engine not available here): keeps its values; no physics is simulated.
namespace UnityEngine
{
    public sealed partial class Rigidbody2D : Component
    {
        /// <summary>
        /// Values are only stored; unlike Unity, nothing moves the body.
        /// </summary>
        public bool isKinematic { get; set; }

        public Vector2 velocity { get; set; }
    }
}
