// Stand-in for Unity's UnityEngine.Random (engine not available here): pseudo-random numbers.
namespace UnityEngine
{
    public static partial class Random
    {
        private static System.Random _random = new System.Random();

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
    }
}
