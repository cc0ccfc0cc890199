// Stand-in for Unity's UnityEngine.AnimationClip (engine not available here): a clip with a length; nothing is animated.
namespace UnityEngine
{
    public sealed partial class AnimationClip : Object
    {
        public AnimationClip()
        {
            length = 1f;
        }

        public float length { get; set; }
    }
}
