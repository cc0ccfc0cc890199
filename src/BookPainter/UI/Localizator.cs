using System;
using SyroLio.Core;

namespace BookPainter.UI
{
    /// <summary>
    /// The game's translator, handing on to the Localizatron asset and its table (Resources/Localization/Translations.txt):
    /// a key missing in a language falls back to English, then to the key itself.
    /// </summary>
    public sealed class Localizator : MonoSingleton<Localizator>
    {
        public event Action LanguageChanched;

        public string Translate(string key)
        {
            return Localizatron.Instance.Translate(key);
        }

        /// <summary>Translates into the given language whatever the active one (notifications use the device's language).</summary>
        public string TranslateNative(string key, string language)
        {
            return Localizatron.Instance.Translate(key, language);
        }

        public void SetLanguage(string language)
        {
            Localizatron.Instance.SetLanguage(language);
            ActionUtils.SafeInvoke(LanguageChanched);
        }

        public string GetCurrentLanguage()
        {
            return Localizatron.Instance.GetCurrentLanguage();
        }
    }
}
