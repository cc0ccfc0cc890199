// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (engine not available here): resumes a coroutine at the end of the frame.
namespace UnityEngine
{
    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }
}
