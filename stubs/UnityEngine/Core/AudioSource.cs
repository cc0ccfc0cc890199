// Stand-in for Unity's UnityEngine.AudioSource (engine not available here): keeps the playing state; Play/Stop/Pause write a log line.
namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        private bool _playing;
        private double _startTime;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool mute { get; set; }

        public bool playOnAwake { get; set; } = true;

        public float volume { get; set; } = 1f;

        public bool isPlaying
        {
            // No audio is produced. A non-looping clip stops counting as playing once its length
            // has passed since Play on the stub's clock.
            get { return _playing && clip != null && (loop || Time._time < _startTime + clip.length); }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time._time;
            Debug.Log("[AudioSource] Play " + ClipName);
        }

        public void Stop()
        {
            _playing = false;
            Debug.Log("[AudioSource] Stop " + ClipName);
        }

        public void Pause()
        {
            _playing = false;
            Debug.Log("[AudioSource] Pause " + ClipName);
        }

        private string ClipName
        {
            get { return clip != null ? clip.name : "(no clip)"; }
        }
    }
}
