// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here): Play/Stop state only; no particles.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        private bool _playing;

        public bool isPlaying
        {
            get { return _playing; }
        }

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
