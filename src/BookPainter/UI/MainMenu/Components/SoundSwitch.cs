/*
 * Binds two toggles to the music and sound flags of FMODWrapper. Init runs 0.01 s after start,
 * copies the current flags into the toggles and then subscribes, and OnReleaseResources
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using SyroLio.UI;
using SyroLio.Core;
using BookPainter.UI.Managers;

namespace BookPainter.UI.MainMenu.Components
{
	public class SoundSwitch : MGComponent 
	{
		[SerializeField]
		private Toggle _musicSwitch;

		[SerializeField]
		private Toggle _soundSwitch;

		protected override void OnStart()
		{
			base.OnStart();

			Invoke("Init", 0.01f);
		}

		private void Init()
		{
			// The toggles are set before the listeners are added, so this initial sync does not
			// write back to FMODWrapper.
			_musicSwitch.isOn = FMODWrapper.Instance.MusicOn;
			_soundSwitch.isOn = FMODWrapper.Instance.SoundOn;

			_musicSwitch.onValueChanged.AddListener(SetMusicOn);
			_soundSwitch.onValueChanged.AddListener(SetSoundOn);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();

			_musicSwitch.onValueChanged.RemoveListener(SetMusicOn);
			_soundSwitch.onValueChanged.RemoveListener(SetSoundOn);

		}

		private void SetMusicOn(bool on)
		{
			FMODWrapper.Instance.MusicOn = on;
		}

		private void SetSoundOn(bool on)
		{
			FMODWrapper.Instance.SoundOn = on;
		}
	}
}
