// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0> (engine not available here): a one-argument event with runtime listeners.
namespace UnityEngine.Events
{
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in PrepareInvocation())
            {
                call(arg0);
            }
        }
    }
}
