// Stand-in for Unity's UnityEngine.AudioClip (engine not available here): a named clip with a length; no sound.
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            _name = name;
            this.length = length;
        }

        public float length { get; }
    }
}
