// Stand-in for Unity's UnityEngine.YieldInstruction (engine not available here): base of the coroutine wait objects.
namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }
}
