// Stand-in for Unity's UnityEngine.Animation (engine not available here): plays for its clip's length in simulated time; nothing moves.
namespace UnityEngine
{
    public partial class Animation : Behaviour
    {
        private double _endTime = -1;

        public AnimationClip clip { get; set; } = new AnimationClip();

        public bool isPlaying
        {
            get { return Time._time < _endTime; }
        }

        public bool Play()
        {
            _endTime = Time._time + (clip != null ? clip.length : 0f);
            return clip != null;
        }
    }
}
