using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Velnonor.Licensing.Ux.Helpers
{
    public static class ProductKeyValidationHelper
    {
        // type 1 example: 1234567890123456789
        private static readonly Regex type1 = new Regex(@"^\d{19}$");

        /// <summary>
        /// Eight, four, four, four and twelve word characters, each hyphen optional, so 32
        /// characters without hyphens.
        /// </summary>
        private static readonly Regex type2 = new Regex(@"^\w{8}-?\w{4}-?\w{4}-?\w{4}-?\w{12}$");

        // type 3 example: 1234567890ABCDEF56
        // type 4 example: 1234567890abcdef56
        private static readonly Regex type34 = new Regex(@"^\w{18}$", RegexOptions.IgnoreCase);

        // type 5 example: XXXXX-XXXXX-XXXXX-XXXXX
        private static readonly Regex type5 = new Regex(@"^\w{5}-\w{5}-\w{5}-\w{5}$");

        private const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ0123456789";

        /// <summary>
        /// Formats are tried in order. Only type 5 also needs a valid checksum.
        /// </summary>
        public static bool ValidateProductKeyFormat(string text)
        {
            if (type1.Matches(text).Count == 1)
                return true;

            if (type2.Matches(text).Count == 1)
                return true;

            if (type34.Matches(text).Count == 1)
                return true;

            return (type5.Matches(text).Count == 1 && ValidateCheckSum(text));
        }

        private static bool ValidateCheckSum(string text)
        {
            if (text.Length < 2)
                return false;

            // A type 5 key becomes 20 characters: the first 18 are summed, and the last 2 are the
            // checksum.
            text = text.Replace("-", string.Empty);
            string substringToChecksum = text.Substring(0, text.Length - 2);
            string existingChecksum = text.Substring(substringToChecksum.Length, 2);

            string calculatedChecksum = CalculateChecksum(substringToChecksum);

            return (string.Compare(existingChecksum, calculatedChecksum, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        /// <summary>
        /// Two-digit checksum.
        /// The checksum is calculated over the key without its two last characters.
        /// The following values are used:
        /// 1) dataToCalculate is the key without its two last characters.
        /// 2) chars defines the possible characters in the product key.
        /// </summary>
        private static string CalculateChecksum(string dataToCalculate)
        {
            // Each character's 1-based value is multiplied by its 1-based position and the results
            // are summed. Characters outside the alphabet give 0. For example, "AB" gives 1*1 +
            // 2*2 = 5.
            var checkSum = dataToCalculate
                .Select(t => chars.IndexOf(t))
                .Select((value, index) => (value + 1) * (index + 1))
                .Sum();

            int n = chars.Length;
            // The sum is reduced to two base-34 digits. For example, 1200 % 1156 = 44, which gives
            // chars[1] and chars[10], or "BL".
            checkSum %= (n * n);
            int iCheckByte1 = checkSum / n;
            int iCheckByte2 = checkSum - (iCheckByte1 * n);

            return string.Format("{0}{1}", chars[iCheckByte1], chars[iCheckByte2]);
        }
    }
}
