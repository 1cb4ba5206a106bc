/*
 * Pulls a dotted version number out of a product name after first removing the words of an
 * application name from it.
 */
using System.Linq;
using System.Text.RegularExpressions;
namespace Velnonor.Licensing.Logic
{
    public static class ProductVersionParser
    {
        public static string FindVersion(string text)
        {
            // Returns the first run of digits, with any dot-digit groups that follow it, or an
            // empty string when there is no match. For example, "Suite 2023.1 R2" gives "2023.1".
            var pattern = @"\d+(\.\d+)*";
            var m = Regex.Match(text, pattern, RegexOptions.CultureInvariant);
            return m.Value;
        }

        public static string ParseVersion(string appName, string productName)
        {
            // Example: appName "Tool-3" and productName "Tool 3 4.2". Removing "Tool" and then the
            // lone "3" leaves "  4.2", so the result is "4.2" rather than "3".
            return FindVersion(ReplaceRemoveAppNameParts(appName, productName));
        }

        private static string ReplaceRemoveAppNameParts(string appName, string productName)
        {
            // Dashes and underscores become spaces, and the filter drops the empty entries that
            // repeated spaces leave after Split.
            var parts = CleanDashes(appName).Split(' ').Where(x => x != null && x.Length > 0).ToArray();
            foreach (var p in parts)
            {
                // Removes each word only where it stands alone, so parts of longer words and of
                // dotted numbers in the product name are kept.
                productName = Regex.Replace(productName, @"(?<![\w.])" + Regex.Escape(p) + @"(?![\w.])", string.Empty, RegexOptions.CultureInvariant);
            }

            return productName;
        }

        private static string CleanDashes(string appName)
        {
            return appName.Replace('-', ' ').Replace('_', ' ');
        }
    }
}
