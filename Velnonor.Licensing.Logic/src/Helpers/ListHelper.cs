/*
 * Set tests over two sequences using LINQ's default equality.
 */
using System.Collections.Generic;
using System.Linq;
namespace Velnonor.Licensing.Logic.Helpers
{
    public class ListHelper<T>
    {
        public static bool ContainsAllItems(IEnumerable<T> a, IEnumerable<T> b)
        {
            // True when every item of b occurs in a, so an empty b gives true.
            return !b.Except(a).Any();
        }

        public static bool ContainsItems(IEnumerable<T> a, IEnumerable<T> b)
        {
            // True when a and b share at least one item; either one being empty gives false.
            return a.Intersect(b).Any();
        }
    }
}
