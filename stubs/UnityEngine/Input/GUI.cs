// Stand-in for Unity's immediate-mode UnityEngine.GUI (engine not available here): nothing is drawn; captions are kept for the player's listing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class GUI
    {
        private static readonly HashSet<string> _requestedClicks = new HashSet<string>();
        private static readonly HashSet<string> _frameClicks = new HashSet<string>();
        private static GUISkin _skin;

        // Labels, boxes, fields and button captions drawn by OnGUI this frame.
        public static List<string> FrameLabels = new List<string>();

        static GUI()
        {
            EngineLoop.OnReset += () =>
            {
                FrameLabels.Clear();
                _requestedClicks.Clear();
                _frameClicks.Clear();
            };
        }

        public static GUISkin skin => _skin ?? (_skin = new GUISkin());

        public static void Box(Rect position, string text)
        {
            FrameLabels.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            FrameLabels.Add(text);
        }

        public static string TextField(Rect position, string text)
        {
            FrameLabels.Add(text);
            return text;
        }

        public static bool Button(Rect position, string text)
        {
            return ButtonInternal(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return ButtonInternal(text);
        }

        // The button with this caption returns true once, in the next frame's OnGUI.
        public static void SimulateButtonClick(string caption)
        {
            _requestedClicks.Add(caption);
        }

        // Called by the player loop once before the OnGUI calls of a frame.
        internal static void BeginFrameInternal()
        {
            FrameLabels.Clear();
            _frameClicks.Clear();
            _frameClicks.UnionWith(_requestedClicks);
            _requestedClicks.Clear();
        }

        internal static bool ButtonInternal(string caption)
        {
            FrameLabels.Add(caption);
            return _frameClicks.Remove(caption);
        }
    }
}
