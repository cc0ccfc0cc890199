// Stand-in for Unity's UnityEngine.WaitForSeconds (engine not available here): resumes a coroutine after simulated seconds.
namespace UnityEngine
{
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }
}
