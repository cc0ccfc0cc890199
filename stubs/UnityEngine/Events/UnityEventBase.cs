// Stand-in for Unity's UnityEngine.Events.UnityEventBase (engine not available here): persistent and runtime listeners of the UnityEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract partial class UnityEventBase
    {
        private readonly List<Action<object[]>> _persistentCalls = new List<Action<object[]>>();
        private readonly List<Delegate> _calls = new List<Delegate>();

        // The calls a view file wires (Unity's persistent listeners): they receive the event's arguments, run before the
        // runtime listeners and survive RemoveAllListeners, as in Unity.
        public void AddPersistentCall(Action<object[]> call)
        {
            _persistentCalls.Add(call);
        }

        public void RemoveAllListeners()
        {
            _calls.Clear();
        }

        protected void AddCall(Delegate call)
        {
            _calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            _calls.Remove(call);
        }

        // Runs the persistent calls, then returns a snapshot of the runtime listeners (they may change while the event runs).
        protected List<Delegate> PrepareInvocation(object[] args)
        {
            foreach (Action<object[]> call in _persistentCalls.ToArray())
            {
                call(args);
            }
            return new List<Delegate>(_calls);
        }
    }
}
