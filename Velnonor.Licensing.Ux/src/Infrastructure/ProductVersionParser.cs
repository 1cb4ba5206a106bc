using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Velnonor.Licensing.Ux.Infrastructure
{
    public class ProductVersionParser : IProductVersionParser
    {
        public string FindVersion(string text)
        {
            // Takes the first run of digits with optional dot groups, for example "2.3" from
            // "Software Perpetual 2.3".
            var pattern = "\\d+(\\.\\d+)*";
            var match = Regex.Match(text, pattern, RegexOptions.CultureInvariant);

            return match.Value;
        }

        /// <summary>
        /// Parses version by removing appName parts from a given productName
        /// </summary>
        /// <param name="appName">The app name i.e. Velnonor Play - Scan Visualization</param>
        /// <param name="productName">The product name i.e. Velnonor Play - Scan Software Perpetual 2.3</param>
        /// <returns>2.3</returns>
        public string ParseVersion(string appName, string productName)
        {
            var replaceText = ReplaceRemoveAppNameParts(appName, productName);
            return FindVersion(replaceText);
        }

        /// <summary>
        /// Removes the appName parts from a given productName
        /// 1 step; removes separators (-,_) from appName
        /// 2 step; removes parts from removeValue from productName
        /// </summary>
        /// <param name="appName">The app name i.e. Velnonor Play - Scan Visualization</param>
        /// <param name="productName">The product name i.e. Velnonor Play - Scan Software Perpetual 2.3</param>
        /// <returns></returns>
        private string ReplaceRemoveAppNameParts(string appName, string productName)
        {
            var cleanAppname = CleanDashes(appName);
            // Empty entries from repeated spaces are dropped so Replace is never called with an
            // empty string, which would throw.
            var parts = cleanAppname.Split(' ').Where(x => x != null && x.Length > 0).ToArray();
            for (var i = 0; i < parts.Length; i++)
            {
                var removeValue = parts[i];
                // Replaces substrings anywhere, so an app name word that occurs inside a longer
                // word is removed from it as well.
                productName = productName.Replace(removeValue, string.Empty);
            }
            return productName;
        }

        private string CleanDashes(string appName) { return appName.Replace('-', ' ').Replace('_', ' '); }
    }
}
