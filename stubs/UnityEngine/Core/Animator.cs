// Stand-in for Unity's UnityEngine.Animator (engine not available here): records and logs the triggers set; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        /// <summary>Every trigger set on this animator, in order (for tests).</summary>
        public readonly List<string> RecordedTriggers = new List<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetTrigger(string name)
        {
            RecordedTriggers.Add(name);
            Debug.Log("[Animator] " + gameObject.name + " SetTrigger " + name);
        }
    }
}
