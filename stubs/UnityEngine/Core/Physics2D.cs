// Stand-in for Unity's UnityEngine.Physics2D (engine not available here): Raycast tests the ray's origin against the active 2D colliders, topmost first.
namespace UnityEngine
{
    public partial class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity);
        }

        /// <summary>
        /// Unlike Unity, which casts along direction up to distance, this hits only a collider
        /// containing origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            for (int i = colliders.Length - 1; i >= 0; i--)
            {
                Collider2D c = colliders[i];
                if (!c.isActiveAndEnabled)
                {
                    continue;
                }
                c.GetWorldArea(out float x0, out float y0, out float x1, out float y1);
                if (origin.x >= x0 && origin.x <= x1 && origin.y >= y0 && origin.y <= y1)
                {
                    return new RaycastHit2D(c);
                }
            }
            return new RaycastHit2D(null);
        }
    }
}
