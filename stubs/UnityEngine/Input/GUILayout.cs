// Stand-in for Unity's UnityEngine.GUILayout (engine not available here): layout calls do nothing; labels and buttons act as in GUI.
namespace UnityEngine
{
    public static partial class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.ButtonInternal(text);
        }

        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.FrameLabels.Add(text);
        }
    }
}
