// Stand-in for Unity's UnityEngine.Screen (engine not available here): a fixed 1136 x 640 screen.
namespace UnityEngine
{
    public partial class Screen
    {
        /// <summary>
        /// A fixed size, unlike Unity, which reports the real screen or window.
        /// </summary>
        public static int width
        {
            get { return 1136; }
        }

        public static int height
        {
            get { return 640; }
        }

        public static float dpi
        {
            get { return 160f; }
        }

        public static int sleepTimeout { get; set; } = -2;
    }
}
