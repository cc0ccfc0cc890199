// Stand-in for Unity's UnityEngine.Events.UnityEventBase (engine not available here): the runtime listeners of the UnityEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract partial class UnityEventBase
    {
        private readonly List<Delegate> _calls = new List<Delegate>();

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
            // Removes one copy; Unity removes all matching.
            _calls.Remove(call);
        }

        // A snapshot of the runtime listeners (they may change while the event runs).
        protected List<Delegate> PrepareInvocation()
        {
            return new List<Delegate>(_calls);
        }
    }
}
