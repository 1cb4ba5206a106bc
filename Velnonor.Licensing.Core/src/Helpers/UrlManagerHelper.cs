/*
 * Builds URLs by appending a path to the UrlManagerLink setting. The path is the application code
 * alone, or the code joined by an underscore to a language code, with a trial-extension marker in
 * one case. Knowledge-base links accept more languages than trial links, so "de" gives "_de" for a
 * KB link but "_en" for a trial link.
 */
using Velnonor.Licensing.Core.Properties;


namespace Velnonor.Licensing.Core.Helpers
{
   
    public static class UrlManagerHelper
    {
        
        public static string GetUrl(string applicationCode)
        {
            return Settings.Default.UrlManagerLink + "/" + applicationCode;
        }

        public static string GetKbUrlByCulture(string applicationCode, string cultureCode)
        {
            return Settings.Default.UrlManagerLink + "/" + applicationCode + "_" + PickKBSupportedLanguage(cultureCode);
        }

        public static string GetTrialUrl(string applicationCode, string cultureCode)
        {
            return Settings.Default.UrlManagerLink + "/" + applicationCode + "_" + PickSupportedLanguage(cultureCode);
        }

        public static string GetTrialExtensionUrl(string applicationCode, string cultureCode)
        {
            return  Settings.Default.UrlManagerLink + "/" + applicationCode + "_Trial_Extension_Request_URL_" +
                    PickSupportedLanguage(cultureCode);
        }

        /// <summary>
        /// The culture name must match exactly, so only "es" and "pt" pass. A regional name such as
        /// "es-ES", or null, yields "en".
        /// </summary>
        public static string PickSupportedLanguage(string currentCultureName)
        {
            switch (currentCultureName)
            {
                case "es":
                    return "es";
                case "pt":
                    return "pt";
                default:
                    return "en";
            }
        }

        /// <summary>
        /// Exact matches only, for six languages; anything else, including regional names, falls
        /// back to "en".
        /// </summary>
        public static string PickKBSupportedLanguage(string currentCultureName)
        {
            switch (currentCultureName)
            {
                case "ja":
                    return "ja";
                case "de":
                    return "de";
                case "zh":
                    return "zh";
                case "es":
                    return "es";
                case "fr":
                    return "fr";
                case "pt":
                    return "pt";
                default:
                    return "en";
            }
        }
    }
}
