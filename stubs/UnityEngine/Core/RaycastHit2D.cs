// Stand-in for Unity's UnityEngine.RaycastHit2D (engine not available here): the collider a 2D raycast hit, or none.
namespace UnityEngine
{
    public partial struct RaycastHit2D
    {
        /// <summary>
        /// Only the collider is kept; Unity's struct also has point, normal and distance.
        /// </summary>
        private readonly Collider2D _collider;

        internal RaycastHit2D(Collider2D collider)
        {
            _collider = collider;
        }

        public Collider2D collider
        {
            get { return _collider; }
        }
    }
}
