// Stand-in for Unity's UnityEngine.GUIUtility (engine not available here): the clipboard, non-public as in Unity (the game sets it by reflection).
namespace UnityEngine
{
    public partial class GUIUtility
    {
        internal static string systemCopyBuffer { get; set; }
    }
}
