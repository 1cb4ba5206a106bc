/*
 * Builds a HashSet from a sequence; a null comparer makes the set use default equality for T.
 */
using System.Collections.Generic;

namespace Velnonor.Licensing.Core.Helpers
{
    public static class LinqHelper
    {
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> source, IEqualityComparer<T> comparer = null)
        {
            return new HashSet<T>(source, comparer);
        }
    }
}
