// Stand-in for Unity's UnityEngine.AsyncOperation (engine not available here): an operation that is already done.
namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            get { return true; }
        }
    }
}
