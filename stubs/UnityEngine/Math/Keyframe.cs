// Stand-in for Unity's UnityEngine.Keyframe (engine not available here): one key of an AnimationCurve.
namespace UnityEngine
{
    public partial struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }
}
