// Stand-in for Unity's UnityEngine.Random (engine not available here): seedable pseudo-random numbers.
namespace UnityEngine
{
    public static partial class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        public static float value => (float)_random.NextDouble();

        // Float range is inclusive of max (as in Unity).
        public static float Range(float min, float max)
        {
            return min + (float)_random.NextDouble() * (max - min);
        }

        // Int range excludes max (as in Unity); returns min when max <= min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : _random.Next(min, max);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = _random.NextDouble() * 2.0 * System.Math.PI;
                double radius = System.Math.Sqrt(_random.NextDouble());
                return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
            }
        }
    }
}
