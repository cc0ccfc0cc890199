// Stand-in for Unity's UnityEngine.GUIStyleState (engine not available here): the text colour of one style state.
namespace UnityEngine
{
    public partial class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}
