/*
 * Accepts a product key that fully matches one of four patterns. These are nineteen digits;
 * word-character groups of 8-4-4-4-12 with optional hyphens; eighteen word characters; or four
 * hyphen-separated groups of five. The last pattern also needs a valid two-character checksum.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Velnonor.Licensing.Core.Helpers
{
    public static class ProductKeyValidationHelper
    {
        private static readonly Regex type1 = new Regex(@"^\d{19}$");
        private static readonly Regex type2 = new Regex(@"^\w{8}-?\w{4}-?\w{4}-?\w{4}-?\w{12}$");
        private static readonly Regex type34 = new Regex(@"^\w{18}$", RegexOptions.IgnoreCase);
        private static readonly Regex type5 = new Regex(@"^\w{5}-\w{5}-\w{5}-\w{5}$");

        private const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ0123456789";

        public static bool ValidateProductKeyFormat(string text)
        {
            if (type1.Matches(text).Count == 1)
            {
                return true;
            }

            if (type2.Matches(text).Count == 1)
            {
                return true;
            }

            if (type34.Matches(text).Count == 1)
            {
                return true;
            }

            if (type5.Matches(text).Count == 1)
            {
                if (ValidateCheckSum(text))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool ValidateCheckSum(string text)
        {
            if (text.Length < 2)
            {
                return false;
            }
            // With hyphens removed, a five-group key has 20 characters. The first 18 are hashed
            // and the last two are the expected checksum, compared ignoring case.
            text = text.Replace("-", string.Empty);
            var dataToCalculate = text.Substring(0, text.Length - 2);
            var checkSum = text.Substring(dataToCalculate.Length, 2);
            var calculatedSum = CalculateChecksum(dataToCalculate);
            return string.Compare(checkSum, calculatedSum,StringComparison.InvariantCultureIgnoreCase)==0;
        }

        private static string CalculateChecksum(string dataToCalculate)
        {
            // Each character's position in chars plus one is weighted by its place plus one, and
            // the results are summed. The sum modulo 34*34 is split into two base-34 digits taken
            // from chars. For example, "AB" gives 1*1+2*2=5, so i1=0 and i2=5, which yields "AF".
            // A character not in chars has IndexOf -1 and adds zero.
            var checkSum = dataToCalculate.Select(t => chars.IndexOf(t)).Select((value, index) => (value+1) * (index+1)).Sum();
            var cCount = chars.Length;
            var quotient = checkSum % (cCount*cCount);
            var i1 = quotient/cCount;
            var i2 = quotient - (i1*cCount);
            return $"{chars[i1]}{chars[i2]}";
        }
    }
}
