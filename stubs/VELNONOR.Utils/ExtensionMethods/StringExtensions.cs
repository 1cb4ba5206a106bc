// Stand-in for the maker's VELNONOR.Utils library (not served): the string extension 021 calls.
namespace VELNONOR.Utils.ExtensionMethods
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
