// Stand-in for Unity's UnityEngine.Collider2D (engine not available here): a 2D area that Physics2D.Raycast tests points against.
namespace UnityEngine
{
    public partial class Collider2D : Behaviour
    {
        /// <summary>The collider's area in world space: its RectTransform's rect, or a point at its position.</summary>
        internal void GetWorldArea(out float x0, out float y0, out float x1, out float y1)
        {
            if (transform is RectTransform rt)
            {
                Vector3[] corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                x0 = corners[0].x;
                y0 = corners[0].y;
                x1 = corners[2].x;
                y1 = corners[2].y;
                return;
            }
            Vector3 p = transform.position;
            x0 = x1 = p.x;
            y0 = y1 = p.y;
        }
    }
}
