/*
 * A settings tab for music, sound, the purchase lock and language. OnStart copies the current
 * state from the audio wrapper and the app model into the toggles, draws icons and status texts,
 * and only then attaches the change handlers, which write each toggle back to its source. For
 * every setting the icon matching the state is drawn normally and the other is greyed. Status
 * lines are translated from lowercased constants and refresh when the localizer's language
 * changes. The language button opens LanguagePopup and refreshes the flag and label after it
 * closes.
 */
using System;
using BookPainter.States;
using BookPainter.UI.Managers;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using SyroLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using Scripts.BookPainter.UI.Controls;
using BookPainter.UI.Components;

namespace BookPainter.UI.Popups
{
    public sealed class Options : Tab
    {
        /// <summary>
        /// These keys are lowercased before Translate, so the localization entries must use the
        /// lowercase forms.
        /// </summary>
        private const string MUSIC_ON_KEY = "Music is on while playing";
        private const string MUSIC_OFF_KEY = "Music is off while playing";
        private const string SOUND_ON_KEY = "Sound FX are on while playing";
        private const string SOUND_OFF_KEY = "Sound FX are off while playing";
        private const string PURCHASES_ON_KEY = "Purchases enable for your kids";
        private const string PURCHASES_OFF_KEY = "Purchases locked for your kids";
        

        [SerializeField]
        private CustomToggle _musicToggle;

        [SerializeField]
        private CustomToggle _soundToggle;

        [SerializeField]
        private CustomToggle _purchaseToggle;

        [SerializeField]
        private Button _changeLanguageButton;

        [SerializeField]
        private ExtendedImage _languageIndicator;

        [SerializeField]
        private Text _languageLabel;

        [SerializeField]
        private Image _musicIconOn;
        [SerializeField]
        private Image _musicIconOFF;

        [SerializeField]
        private Image _soundIconOn;
        [SerializeField]
        private Image _soundIconOFF;

        [SerializeField]
        private Image _kidsModeIconOn;
        [SerializeField]
        private Image _kidsModeIconOFF;


        [SerializeField]
        private Text _musicStatusText;

        [SerializeField]
        private Text _soundStatusText;

        [SerializeField]
        private Text _purchasesStatusText;

 

        protected override void OnStart()
        {
            base.OnStart();
            MonoSingleton<Localizator>.Instance.LanguageChanched += OnLocaleChanged;

            // Initial values are assigned before the ValueChanged handlers are attached, so any
            // notification from these assignments does not reach MusicOn, SoundOn or LockPurchase.
            _musicToggle.IsOn = MonoSingleton<FMODWrapper>.Instance.MusicOn;
            _soundToggle.IsOn = MonoSingleton<FMODWrapper>.Instance.SoundOn;
            // The toggle shows purchases as enabled, so it holds the inverse of PurchasesLocked.
            _purchaseToggle.IsOn = !AppModel.Instance.PurchasesLocked;

            UpdateMusicIcons(_musicToggle.IsOn);
            UpdateSoundIcons(_soundToggle.IsOn);
            UpdateKidsModeIcons(_purchaseToggle.IsOn);

            _musicToggle.ValueChanged += MusicOn;
            _soundToggle.ValueChanged += SoundOn;
            _purchaseToggle.ValueChanged += LockPurchase;
            _changeLanguageButton.onClick.AddListener(ChangeLanguage);
            SetLanguageIndicator();
            UpdateTexts();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _musicToggle.ValueChanged -= MusicOn;
            _soundToggle.ValueChanged -= SoundOn;
            _purchaseToggle.ValueChanged -= LockPurchase;
            _changeLanguageButton.onClick.RemoveListener(ChangeLanguage);
            MonoSingleton<Localizator>.Instance.LanguageChanched -= OnLocaleChanged;
        }

        void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus == false)
                AnalyticsConrtoller.Instance.LogAppExit("Options");
        }   

        private void ChangeLanguage()
        {
            // The button is disconnected while the language popup is open and reconnected in
            // OnLanguagePopupClosed.
            _changeLanguageButton.onClick.RemoveListener(ChangeLanguage);
            LanguagePopup language = UIManager.CreatePanel<LanguagePopup>(gameObject);
            language.Closed += OnLanguagePopupClosed;
        }

        private void OnLanguagePopupClosed(PopUpWindowController languagePopup)
        {
            languagePopup.Closed -= OnLanguagePopupClosed;
            _changeLanguageButton.onClick.AddListener(ChangeLanguage);
            // The popup may have changed ActiveLanguage, so the flag and label are redrawn.
            SetLanguageIndicator();
        }

        private void SetLanguageIndicator()
        {
            // The flag sprite is looked up by the language name as stored, while the label
            // translates the lowercased name.
            _languageIndicator.SetSprite(AppModel.Instance.ActiveLanguage);
            _languageLabel.text =
                MonoSingleton<Localizator>.Instance.Translate(AppModel.Instance.ActiveLanguage.ToLower());
        }

        /// <summary>
        /// Receives the toggle state and stores its inverse: a toggle that is on stores
        /// PurchasesLocked = false. It also resets the verification failure count and the kids-mode
        /// popup flag, and saves before redrawing.
        /// </summary>
        private void LockPurchase(bool isLock)
        {
            AppModel.Instance.PurchasesLocked = !isLock;
            AppModel.Instance.VerificationFailedNum = 0;
            AppModel.Instance.KidsModePopupShown = false;
            AppModel.Instance.Save();
            UpdateKidsModeIcons(isLock);
        }

        private void SoundOn(bool isOn)
        {
            MonoSingleton<FMODWrapper>.Instance.SoundOn = isOn;
            UpdateSoundIcons(isOn);
        }

        private void MusicOn(bool isOn)
        {
            MonoSingleton<FMODWrapper>.Instance.MusicOn = isOn;
            UpdateMusicIcons(isOn);
        }

        private void SetIconActive(Image icon, bool active)
        {
            // A null material restores the image's default rendering, and inactive icons get the
            // greyscale material.
            icon.material = active ? null : AppConfig.GetGreyScaleMaterial();
        }

        private void UpdateMusicIcons(bool isOn)
        {
            SetIconActive(_musicIconOn, isOn);
            SetIconActive(_musicIconOFF, !isOn);
            UpdateMusicStatusText();
        }

        private void UpdateSoundIcons(bool isOn)
        {
            SetIconActive(_soundIconOn, isOn);
            SetIconActive(_soundIconOFF, !isOn);
            UpdateSoundStatusText();
        }

        /// <summary>
        /// With isOn true, the on icon is drawn normally and the off icon greyed, and the reverse
        /// when false.
        /// </summary>
        private void UpdateKidsModeIcons(bool isOn)
        {
            SetIconActive(_kidsModeIconOn, isOn);
            SetIconActive(_kidsModeIconOFF, !isOn);
            PurchasesStatusText();
        }

        private void UpdateMusicStatusText()
        {
            // This reads the toggle's IsOn rather than a parameter, so it must run after the
            // toggle holds its new value.
            string key = _musicToggle.IsOn ? MUSIC_ON_KEY : MUSIC_OFF_KEY;
            _musicStatusText.text = MonoSingleton<Localizator>.Instance.Translate(key.ToLower());
        }

        private void UpdateSoundStatusText()
        {
            string key = _soundToggle.IsOn ? SOUND_ON_KEY : SOUND_OFF_KEY;
            _soundStatusText.text = MonoSingleton<Localizator>.Instance.Translate(key.ToLower());
        }

        private void PurchasesStatusText()
        {
            string key = _purchaseToggle.IsOn ? PURCHASES_ON_KEY : PURCHASES_OFF_KEY;
            _purchasesStatusText.text = MonoSingleton<Localizator>.Instance.Translate(key.ToLower());
        }

        private void UpdateTexts()
        {
            UpdateMusicStatusText();
            UpdateSoundStatusText();
            PurchasesStatusText();
        }

        private void OnLocaleChanged()
        {
            UpdateTexts();
        }
    }
}
