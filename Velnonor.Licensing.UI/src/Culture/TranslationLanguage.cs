using System.Globalization;

namespace Velnonor.Licensing.UI.Culture
{
    /// <summary>
    /// A language which is supported for the UI.
    /// </summary>
    public class TranslationLanguage
    {
        /// <summary>
        /// The culture information of the language.
        /// </summary>
        public readonly CultureInfo Culture;

        /// <summary>
        /// The key of the name of the language.
        /// </summary>
        public readonly string LanguageNameKey;

        /// <summary>
        /// Creates a new TranslationLanguage instance.
        /// </summary>
        /// <param name="culture">The CultureInfo for this language.</param>
        /// <param name="nameKey">The key of the name for this language.</param>
        public TranslationLanguage(CultureInfo culture, string nameKey)
        {
            // The culture is not checked for null. A null culture makes lookups use the thread's
            // UI culture.
            this.Culture = culture;
            this.LanguageNameKey = nameKey;
        }
    }
}
