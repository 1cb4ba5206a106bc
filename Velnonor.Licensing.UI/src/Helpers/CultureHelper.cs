using System.Globalization;
using System.Threading;

namespace Velnonor.Licensing.UI.Helpers
{
    public static class CultureHelper
    {
        public static CultureInfo GetCultureInfo(string cultureName)
        {
            // Null or empty falls back to the calling thread's UI culture, not to the culture
            // chosen for the application language.
            if (string.IsNullOrEmpty(cultureName))
            {
                // Empty string (and null) means current culture.
                return Thread.CurrentThread.CurrentUICulture;
            }

            // An unknown culture name makes the CultureInfo constructor throw
            // CultureNotFoundException.
            return new CultureInfo(cultureName);
        }

        public static string GetStringForLanguage(string name, string cultureName)
        {
            // We need to use specific CultureInfo because localized string derive from language and Current thread culture could be different
            // than application language (current UI thread could have enforcement in RightToLeft mode)
            return I18n.Properties.Resources.ResourceManager.GetString(name, CultureHelper.GetCultureInfo(cultureName));
        }

        public static string GetStringForLanguage(string name)
        {
            // With no culture given, the resource manager uses the current thread's UI culture,
            // which may differ from the language selected in TranslationSource.
            return I18n.Properties.Resources.ResourceManager.GetString(name);
        }
    }
}
