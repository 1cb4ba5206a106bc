using System.Globalization;
using System.Threading;
using Velnonor.Licensing.Ux.Properties;

namespace Velnonor.Licensing.Ux.Helpers
{
    public static class CultureHelper
    {
        /// <summary>
        /// Reads a string of this library's resources in the given culture, which can differ from
        /// the calling thread's; an empty name means the thread's UI culture.
        /// </summary>
        public static string GetStringForLanguage(string name, string cultureName)
        {
            CultureInfo culture = string.IsNullOrEmpty(cultureName)
                ? Thread.CurrentThread.CurrentUICulture
                : new CultureInfo(cultureName);
            return Resources.ResourceManager.GetString(name, culture);
        }
    }
}
