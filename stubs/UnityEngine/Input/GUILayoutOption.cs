// Stand-in for Unity's UnityEngine.GUILayoutOption (engine not available here): a layout hint, unused here.
namespace UnityEngine
{
    public sealed partial class GUILayoutOption
    {
    }
}
