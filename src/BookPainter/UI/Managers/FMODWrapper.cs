/*
 * Singleton audio facade that forwards play, stop and mute calls to MusicManager and skips them
 * while MusicManager has no instance. Sound and music preferences are read from AppModel. Setting
 * SoundOn writes AppModel and marks it changed, while setting MusicOn is passed to MusicManager.
 */
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.Managers
{
    public class FMODWrapper : MonoSingleton<FMODWrapper>
    {
        private const bool USE_FMOD_LOGIC = false;
        private string _lastEventName;
        private bool soundMuted = false;
        private float _fadeDuration = 1f;
        private int settedStatusWhenMuted = -1;

        public bool SoundOn
        {
            get { return AppModel.Instance.SoundOn; }
            set
            {
                AppModel.Instance.SoundOn = value;
                AppModel.Instance.SetChanged();
            }
        }

        /// <summary>
        /// Reads from AppModel but writes through MusicManager.
        /// </summary>
        public bool MusicOn
        {
            get { return AppModel.Instance.MusicOn; }
            set
            {
                MusicManager.Instance.MusicOn = value;
            }
        }

        public void SetSoundMuted(bool muted)
        {
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.SetSoundMuted(muted);
            }
        }

        protected override void Init()
        {
            base.Init();
            settedStatusWhenMuted = -1;
        }

        public void PlayMusic(string eventName)
        {
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.PlayMusic(eventName);
            }
        }

        public void PlaySound(string eventName, bool looping = false)
        {
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.PlaySound(eventName, looping);
            }            
        }

        public void StopSound(string eventName)
        {
            if (MusicManager.Instance != null)
            {
                MusicManager.Instance.StopSound(eventName);
            }
        }

        private void SetMusicOn(bool on)
        {
            MusicManager.Instance.SetMusicOn(on);
        }
    }
}
