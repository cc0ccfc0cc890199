/*
 * Keeps one looping AudioSource for music and one AudioSource per effect event, which is created
 * on first play and then reused. Clips come from Resources by the last segment of the event path.
 * The effects' mute state lives in _soundMuted and is applied to every cached source, while music
 * on/off is the mute flag of the music source.
 */
using System.Collections.Generic;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI.Managers
{
    /// <summary>
    /// Plays the game's music and sounds, named by their FMOD event paths ("event:/MUSIC/music_menu"), through AudioSources:
    /// the clip is Resources Sounds/Music or Sounds/Effects followed by the event's last part. The on/off settings are FMODWrapper's; the music switch is kept in the model's MusicOn.
    /// </summary>
    public class MusicManager : MonoSingleton<MusicManager>
    {
        private const string MUSIC_FOLDER = "Sounds/Music/";
        private const string EFFECTS_FOLDER = "Sounds/Effects/";

        private AudioSource _music;
        private string _musicEvent;
        private bool _soundMuted;
        private readonly Dictionary<string, AudioSource> _sounds = new Dictionary<string, AudioSource>();

        /// <summary>
        /// Writes the model and marks it changed for a later Commit before muting or unmuting the
        /// music.
        /// </summary>
        public bool MusicOn
        {
            set
            {
                AppModel.Instance.MusicOn = value;
                AppModel.Instance.SetChanged();
                SetMusicOn(value);
            }
        }

        protected override void Init()
        {
            base.Init();
            _music = gameObject.AddComponent<AudioSource>();
            _music.loop = true;
            // Starts muted only when a model exists and FMODWrapper has music off; without a model
            // the music is audible.
            _music.mute = AppModel.Instance != null && !FMODWrapper.Instance.MusicOn;
        }

        public void PlayMusic(string eventName)
        {
            // Leaves the same event alone while it is already playing, so repeated calls do not
            // restart the track.
            if (eventName == _musicEvent && _music.isPlaying)
            {
                return;
            }
            _musicEvent = eventName;
            _music.Stop();
            _music.clip = LoadClip(MUSIC_FOLDER, eventName);
            _music.Play();
            Debug.Log("[MusicManager] music " + eventName + (_music.mute ? " (off)" : string.Empty));
        }

        public void PlaySound(string eventName, bool looping)
        {
            // With the sound setting off, nothing is played or cached; the check is skipped while
            // no model exists.
            if (AppModel.Instance != null && !FMODWrapper.Instance.SoundOn)
            {
                return;
            }
            AudioSource source;
            if (!_sounds.TryGetValue(eventName, out source))
            {
                source = gameObject.AddComponent<AudioSource>();
                source.clip = LoadClip(EFFECTS_FOLDER, eventName);
                _sounds.Add(eventName, source);
            }
            source.loop = looping;
            // A newly created source picks up the mute state set before it existed.
            source.mute = _soundMuted;
            source.Play();
            Debug.Log("[MusicManager] sound " + eventName + (looping ? " (loop)" : string.Empty) + (_soundMuted ? " (muted)" : string.Empty));
        }

        public void StopSound(string eventName)
        {
            AudioSource source;
            if (_sounds.TryGetValue(eventName, out source))
            {
                source.Stop();
            }
        }

        public void SetSoundMuted(bool muted)
        {
            _soundMuted = muted;
            foreach (AudioSource source in _sounds.Values)
            {
                source.mute = muted;
            }
        }

        public void SetMusicOn(bool on)
        {
            _music.mute = !on;
        }

        private static AudioClip LoadClip(string folder, string eventName)
        {
            // Example: "event:/MUSIC/music_menu" loads Sounds/Music/music_menu; a name without '/'
            // is used whole, because LastIndexOf gives -1.
            return Resources.Load<AudioClip>(folder + eventName.Substring(eventName.LastIndexOf('/') + 1));
        }
    }
}
