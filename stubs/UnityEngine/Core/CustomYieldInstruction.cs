// Stand-in for Unity's UnityEngine.CustomYieldInstruction (engine not available here): a wait that lasts while keepWaiting.
using System.Collections;

namespace UnityEngine
{
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }
}
