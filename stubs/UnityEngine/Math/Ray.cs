// Stand-in for Unity's UnityEngine.Ray (engine not available here): origin and direction.
namespace UnityEngine
{
    public partial struct Ray
    {
        private Vector3 _origin;
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin => _origin;
        public Vector3 direction => _direction;
    }
}
