using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Core.Helpers
{
    /// <summary>
    ///     Helper class for text manipulation
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// Find longest common text of all provided text
        /// </summary>
        /// <param name="texts"></param>
        /// <returns></returns>
        public static string GetLongestCommonText(List<string> texts)
        {
            if (texts == null || texts.Count == 0) {return null;}
            var firstText = texts.First();
            var firstTextWords= firstText.Split(' ');
            var commonText = (string) null;
            foreach (var word in firstTextWords)
            { 
                // Joining with a null first part gives a leading space, which Trim removes.
                var newText = string.Join(" ", commonText, word).Trim();
                // A culture-sensitive prefix check on whole words, so "ab c" and "ab cd" share
                // "ab" but not "ab c".
                if (!texts.All(t => t.StartsWith(newText)))
                {
                    break;
                }
                commonText = newText;
            }

            return commonText;
        }
    }
}
