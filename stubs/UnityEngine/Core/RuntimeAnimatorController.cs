// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (engine not available here): an opaque controller asset.
namespace UnityEngine
{
    public partial class RuntimeAnimatorController : Object
    {
    }
}
