// Stand-in for Unity's UnityEngine.Time (engine not available here): simulated time, 1/30 s a frame.
namespace UnityEngine
{
    public partial class Time
    {
        internal const double FrameLength = 1.0 / 30.0;
        internal static int _frameCount;
        internal static double _time;
        internal static double _levelLoadTime;

        /// <summary>
        /// This stub fixes deltaTime at 1/30 s, unlike Unity, where it is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime
        {
            get { return (float)FrameLength; }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time
        {
            get { return (float)_time; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(_time - _levelLoadTime); }
        }

        internal static void AdvanceFrame()
        {
            _frameCount++;
            _time = _frameCount * FrameLength;
        }

        internal static void ResetInternal()
        {
            _frameCount = 0;
            _time = 0;
            _levelLoadTime = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
