/*
 * Plays background music and pooled sound effects. Init creates one looping music AudioSource and,
 * for each SoundChannel, a fixed set of effect AudioSources. Play takes the first idle source of a
 * channel and returns an SFXToken so the caller can loop, pause or stop that sound. Music comes
 * either from a file on disk, streamed in a coroutine, or from Resources. The enable flags pause
 * or resume the music source and mute or unmute every pooled effect source, while TrackLoader is a
 * separate holder of a flag and an event for load completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SyroLio.Core;
using UnityEngine;

namespace BookPainter.UI
{
    /// <summary>
    /// Wraps the pooled AudioSource returned by SoundManager.Play. The source counts as free again
    /// as soon as it stops playing, so after Release another Play may reuse it, and this token
    /// would then control that other sound.
    /// </summary>
    public sealed class SFXToken
    {
        private readonly AudioSource _audioSource;

        public SFXToken(AudioSource audioSource)
        {
            _audioSource = audioSource;
        }

        /// <summary>
        /// Looping keeps the source busy, so Play skips it until Release.
        /// </summary>
        public void Hold()
        {
            _audioSource.loop = true;
        }

        public void Release()
        {
            _audioSource.loop = false;
            _audioSource.Stop();
        }

        /// <summary>
        /// Pausing acts only on a playing source and resuming only on a source that is not playing,
        /// so repeated calls with the same value change nothing.
        /// </summary>
        public void Pause(bool pause)
        {
            if (pause)
            {
                if (_audioSource.isPlaying) _audioSource.Pause();
            }
            else
            {
                if (!_audioSource.isPlaying) _audioSource.Play();
            }
        }
    }

    public sealed class TrackLoader
    {
        public event Action<TrackLoader> Loaded;

        public bool isLoaded = false;

        /// <summary>
        /// Sets the flag before raising Loaded, so handlers see isLoaded as true.
        /// </summary>
        public void IsLoaded()
        {
            isLoaded = true;
            if (Loaded != null)
            {
                Loaded.Invoke(this);
            }
        }
    }

    public sealed class SoundManager : MonoSingleton<SoundManager>
    {
        private const int SFX_POOL_SIZE = 4;

        private AudioSource _musicAudioSource;
        private bool _backgroundMusicEnabled = true;
        private bool _soundEffectEnabled = true;
        private AudioClip _backgroundMusic;
        /// <summary>
        /// Maps each channel to its effect sources; Init fills it once, and Play throws for a
        /// channel with no entry.
        /// </summary>
        private readonly Dictionary<SoundChannel, List<AudioSource>> _effectSoundPool;

        public SoundManager()
        {
            _effectSoundPool = new Dictionary<SoundChannel, List<AudioSource>>();
        }

        public bool IsBackgroundMusicEnabled
        {
            get { return _backgroundMusicEnabled; }

            // Needs Init to have created the music source. Enabling starts or resumes the current
            // clip, and disabling pauses it so playback can continue from the same point.
            set
            {
                _backgroundMusicEnabled = value;
                if (_backgroundMusicEnabled)
                {
                    if (!_musicAudioSource.isPlaying) _musicAudioSource.Play();
                }
                else
                {
                    _musicAudioSource.Pause();
                }
            }
        }

        public bool IsSoundEffectEnabled
        {
            get { return _soundEffectEnabled; }

            set
            {
                _soundEffectEnabled = value;
                // Muting errors are logged rather than thrown, and the flag keeps its new value
                // either way.
                try
                {
                    SetMutedAllSounds(!value);
                }
                catch (Exception e)
                {
                    MonoLog.Log(MonoLogChannel.Sound, "Exception during mute/unmute sounds", e);
                }
            }
        }

        public void ChangeMusicVolume(float volume)
        {
            _musicAudioSource.volume = volume;
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated channel, so each channel can be pooled only once.
        /// </summary>
        private void InitializePool(SoundChannel channel, int size)
        {
            _effectSoundPool.Add(channel, new List<AudioSource>());
            for (int i = 0; i < size; i++)
            {
                var source = gameObject.AddComponent<AudioSource>();
                source.loop = false;
                _effectSoundPool[channel].Add(source);
            }
        }

        private void SetMutedAllSounds(bool value)
        {
            foreach (SoundChannel channel in _effectSoundPool.Keys)
                foreach (AudioSource source in _effectSoundPool[channel])
                    if (null != source)
                        source.mute = value;
        }

        /// <summary>
        /// Pool sizes: UI gets 6 sources, and UIPrimary, Game and Background get 2 each, so at most
        /// six UI effects can overlap.
        /// </summary>
        protected override void Init()
        {
            _musicAudioSource = gameObject.AddComponent<AudioSource>();
            _musicAudioSource.loop = true;
            _musicAudioSource.playOnAwake = false;

            InitializePool(SoundChannel.UI, 6);
            InitializePool(SoundChannel.UIPrimary, 2);
            InitializePool(SoundChannel.Game, 2);
            InitializePool(SoundChannel.Background, 2);
        }

        public void PlayMusic(Enum musicType)
        {
            PlayMusic(GetMusicPath(musicType));
        }

        /// <summary>
        /// A path that has an extension and exists on disk is streamed; any other path goes to
        /// Resources.Load. StopAllCoroutines cancels any stream still loading before a new one
        /// starts.
        /// </summary>
        private void PlayMusic(string path)
        {
            var streamingPath = path;
            if (Path.HasExtension(streamingPath) && File.Exists(streamingPath))
            {
                StopAllCoroutines();
                StartCoroutine(PlayStreamedMusic(streamingPath));
            }
            else
            {
                // If Resources.Load finds nothing, the cast gives null and the source is left
                // without a clip.
                _backgroundMusic = Resources.Load(path) as AudioClip;
                _musicAudioSource.clip = _backgroundMusic;
                if (IsBackgroundMusicEnabled) _musicAudioSource.Play();
            }
        }

        private IEnumerator PlayStreamedMusic(string streamingPath)
        {
            var www = new WWW("file://" + streamingPath);
            yield return www;

            // On a load error the current music is kept and only a warning is logged.
            if (string.IsNullOrEmpty(www.error))
            {
                _backgroundMusic = www.GetAudioClip(false, true);
                _musicAudioSource.clip = _backgroundMusic;
                if (IsBackgroundMusicEnabled) _musicAudioSource.Play();
            }
            else
            {
                MonoLog.LogWarning(MonoLogChannel.Sound, "Problem with music " + www.url + " " + www.error);
            }
        }

        /// <summary>
        /// Returns null when effects are disabled or every source in the channel is busy, so
        /// callers must check the token. Example: with all six UI sources playing, a seventh UI
        /// effect is skipped and logged.
        /// </summary>
        public SFXToken Play(SoundChannel channel, Enum effect)
        {
            if (IsSoundEffectEnabled)
            {
                for (int i = 0; i < _effectSoundPool[channel].Count; i++)
                {
                    if (!_effectSoundPool[channel][i].isPlaying)
                    {
                        AudioSource source = _effectSoundPool[channel][i];
                        // The clip is loaded from Resources on every play; a missing clip is only
                        // logged, and Play still runs on the empty source.
                        source.clip = Resources.Load(GetEffectPath(effect)) as AudioClip;

                        if (null == source.clip)
                            MonoLog.LogWarning(MonoLogChannel.Sound,
                                "Not found sound " + effect + " " + GetEffectPath(effect));

                        source.Play();
                        MonoLog.Log(MonoLogChannel.Sound, string.Format("Effect {0} was played", effect));
                        return new SFXToken(source);
                    }
                    MonoLog.Log(MonoLogChannel.Sound,
                        string.Format("Effect {0} is played", _effectSoundPool[channel][i].clip.name));
                }

                MonoLog.Log(MonoLogChannel.Sound, string.Format("Effect {0} was skipped because not free slots found", effect));
            }

            return null;
        }

        /// <summary>
        /// Concatenating an enum uses its member name, so a value named Menu maps to
        /// Sounds/Music/Menu; effects follow the same pattern under Sounds/Effects.
        /// </summary>
        private string GetMusicPath(Enum musicType)
        {
            return "Sounds/Music/" + musicType;
        }

        private string GetEffectPath(Enum effectType)
        {
            return "Sounds/Effects/" + effectType;
        }
    }
}
