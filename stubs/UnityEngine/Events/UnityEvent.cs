// Stand-in for Unity's UnityEngine.Events.UnityEvent (engine not available here): a parameterless event with runtime listeners.
namespace UnityEngine.Events
{
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in PrepareInvocation())
            {
                call();
            }
        }
    }
}
