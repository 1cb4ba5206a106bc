/*
 * Set checks with default equality. ContainsAll holds when b has no element missing from a, so an
 * empty b passes. ContainsAny needs at least one shared element.
 */
using System.Collections.Generic;
using System.Linq;

namespace Velnonor.Licensing.Core.Extensions
{
    public static class EnumerableExtensions
    {
        public static bool ContainsAll<T>(this IEnumerable<T> a, IEnumerable<T> b)
        {
            return !b.Except(a).Any();
        }

        public static bool ContainsAny<T>(this IEnumerable<T> a, IEnumerable<T> b)
        {
            return a.Intersect(b).Any();
        }
    }
}
