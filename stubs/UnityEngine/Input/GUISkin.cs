// Stand-in for Unity's UnityEngine.GUISkin (engine not available here): the default button style.
namespace UnityEngine
{
    public partial class GUISkin
    {
        public GUIStyle button { get; } = new GUIStyle();
    }
}
