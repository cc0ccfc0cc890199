// Stand-in for Unity's UnityEngine.Animator (engine not available here): logs the triggers set; nothing is animated.
namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>
        /// Only logs the trigger, whereas Unity sets the trigger parameter on the animator's
        /// controller.
        /// </summary>
        public void SetTrigger(string name)
        {
            Debug.Log("[Animator] " + gameObject.name + " SetTrigger " + name);
        }
    }
}
