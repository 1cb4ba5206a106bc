using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Velnonor.Licensing.UI.Culture
{
    /// <summary>
    /// Source of translations for the GEM license manager
    /// </summary>
    public class TranslationSource : INotifyPropertyChanged
    {
        /// <summary>
        /// A single shared instance that every localization binding uses, so one culture change
        /// updates them all.
        /// </summary>
        private static readonly TranslationSource instance = new TranslationSource();

        /// <summary>
        /// An empty property name tells WPF that every property changed, which includes the
        /// indexer, so all [key] bindings fetch their strings again. The args object is reused
        /// because it never changes.
        /// </summary>
        private readonly PropertyChangedEventArgs _args = new PropertyChangedEventArgs(string.Empty);
        private readonly ResourceManager _resManager        = I18n.Properties.Resources.ResourceManager;

        /// <summary>
        /// Starts as null, so lookups use the thread UI culture until a language is set.
        /// </summary>
        private CultureInfo _currentCulture;

        public static TranslationSource Instance => instance;

        /// <summary>
        /// The current supported languages.
        /// </summary>
        public static List<TranslationLanguage> SupportedLanguages = new List<TranslationLanguage>()
        {
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x0409), "Language_EN"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x0007), "Language_DE"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x000A), "Language_ES"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x000C), "Language_FR"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x0010), "Language_IT"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x0011), "Language_JP"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x0015), "Language_PL"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x0016), "Language_PT"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x0019), "Language_RU"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x001F), "Language_TR"),
            new TranslationLanguage(CultureInfo.GetCultureInfo(0x0004), "Language_ZH")
        };

        /// <summary>
        /// Makes it easy to bind with keys in UI
        /// Example: {Binding Source={StaticResource Strings}, Path=[SOME_KEY]
        /// </summary>
        /// <param name="key">Resource key of translated string</param>
        /// <returns>Translated string from current language resources</returns>
        public string this[string key] => _resManager.GetString(key, _currentCulture);

        /// <summary>
        /// The current culture being used.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get => _currentCulture;
            set
            {
                // Compares by reference, so setting the same culture object again raises no event.
                if (_currentCulture != value)
                {
                    _currentCulture = value;
                    PropertyChanged?.Invoke(this, _args);
                }
            }
        }

        /// <summary>
        /// Changed event to trigger UI update.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets the language of the current instance.
        /// </summary>
        public static void SetLanguage(TranslationLanguage language)
        {
            // Throws NullReferenceException if language is null. A language not in
            // SupportedLanguages is accepted without any check.
            Instance.CurrentCulture = language.Culture;
        }
    }
}
